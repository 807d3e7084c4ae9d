/*
 * Drives one row of five numbered boxes: it fills the children with random values scaled to the
 * snake's current length, sometimes swaps one box for pooled object 21, and turns the row off once
 * it falls far enough below the snake. ObjectGenerator holds the counters that space the swaps
 * across rows. Each number is stored on the box's BoxController and mirrored into a child Text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StyleBoxFull : MonoBehaviour
{
    [SerializeField]
    GameObject[] arrBox;
    public float y_OffsetBox
    {
        get { return arrBox[0].GetComponent<SpriteRenderer>().bounds.size.y; }
    }
    public float x_OffsetBox
    {
        get { return arrBox[0].GetComponent<SpriteRenderer>().bounds.size.x; }
    }
    private void Update()
    {
        if (Singleton<Snake>.getInstance() == null)
            return;
        // Example: box height 1, row y 2, positionFinal y 6, sizeY 1 gives 2+5 = 7 <= 7, so the
        // row is deactivated.
        if (transform.position.y+(y_OffsetBox)*5 <=Singleton<Snake>.Instance.positionFinal.transform.position.y+ Singleton<Snake>.Instance.sizeY)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void Reset()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeInHierarchy)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    public void GeneratorBox_Style()
    {
        List<int> listIndext = new List<int> { 0, 1, 2, 3, 4 };
        // Counts rows built; when the count reaches indextGeneratorBackHole, the threshold is
        // redrawn as 3, 4 or 5 (int Range excludes its max) and the count restarts.
        Singleton<ObjectGenerator>.Instance.indextBackHole++;
        
        if (Singleton<ObjectGenerator>.Instance.indextBackHole == Singleton<ObjectGenerator>.Instance.indextGeneratorBackHole)
        {
            Singleton<ObjectGenerator>.Instance.indextGeneratorBackHole = Random.Range(3, 6);
            Singleton<ObjectGenerator>.Instance.indextBackHole = 0;
            int randBlackHole = Random.Range(0, listIndext.Count);
        Singleton<ObjectPools>.Instance.GetPooledObject(21, transform.GetChild(listIndext[randBlackHole]).transform.position, Quaternion.identity);
        Singleton<ObjectPools>.Instance.Deactivate(transform.GetChild(listIndext[randBlackHole]).gameObject);
            
        }
        int random = Random.Range(0, listIndext.Count);
        int numberMin;
        // Example: 14 segments give 14/2+1 = 8, so this box gets 8 to 13, below the length; with 6
        // segments, 4 is not above 5 and the range is 1 to 5.
        if (Singleton<Snake>.Instance.listGameObject.Count / 2 + 1 > 5)
        {
            numberMin = Singleton<Snake>.Instance.listGameObject.Count / 2 + 1;
        }
        else
        {

            numberMin = 1;
        }
            GetParamBox(listIndext[random], numberMin, Singleton<Snake>.Instance.listGameObject.Count);
        listIndext.Remove(listIndext[random]);

        int random1 = Random.Range(0, listIndext.Count);
        // Draws from length to length+29, so this box is never below the snake length.
        GetParamBox(listIndext[random1], Singleton<Snake>.Instance.listGameObject.Count, Singleton<Snake>.Instance.listGameObject.Count+30);
        listIndext.Remove(listIndext[random1]);

        for (int i = 0; i < listIndext.Count; i++)
        {
            int min;
            if (Singleton<Snake>.Instance.listGameObject.Count / 2 + 1 > 5)
            {
                min = Singleton<Snake>.Instance.listGameObject.Count / 2 + 1;
            }
            else
            {

                min = 1;
            }
            GetParamBox(listIndext[i],min,Singleton<Snake>.Instance.listGameObject.Count + 30);
        }
    }

    public void GeneratorStyleFull_BlackHole()
    {
        List<int> listIndext = new List<int> { 0, 1, 2, 3, 4 };
        int randBlackHole = Random.Range(0, 5);
        Singleton<ObjectPools>.Instance.GetPooledObject(21, transform.GetChild(listIndext[randBlackHole]).transform.position, Quaternion.identity);
        Singleton<ObjectPools>.Instance.Deactivate(transform.GetChild(listIndext[randBlackHole]).gameObject);
        listIndext.RemoveAt(randBlackHole);
        for (int i = 0; i < listIndext.Count; i++)
        {
            // Range(100, 101) always yields 100.
            GetParamBox(listIndext[i], 100, 101);
        }
    }

    void GetParamBox(int index, int numberMin, int numberMax)
    {
        // The random value sets both the default and the current count; then the sprite and the
        // label at child(0).child(0) are refreshed from it.
        transform.GetChild(index).GetComponent<BoxController>().indextDefault = Random.Range(numberMin, numberMax);
        transform.GetChild(index).GetComponent<BoxController>().indext = transform.GetChild(index).GetComponent<BoxController>().indextDefault;
        transform.GetChild(index).GetComponent<BoxController>().GetTheSprite();
        transform.GetChild(index).GetChild(0).GetChild(0).GetComponent<Text>().text = transform.GetChild(index).GetComponent<BoxController>().indext.ToString();
    }
}
