using UnityEngine;
using UnityEngine.UI;

public class Food : MonoBehaviour
{
    [HideInInspector]
    public int index; // so duoi them khi an

    // lay text
    public void GetText()
    {
        base.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = this.index.ToString();
    }
}
