using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A numbered block. Its sprite band compares its number with the snake's length; a sliding block
/// moves right for maxDistance and back.
/// </summary>
public class BoxController : MonoBehaviour
{
    [HideInInspector]
    public int indextDefault;

    [HideInInspector]
    public float indext; // so con lai cua box

    [HideInInspector]
    public bool isMoving;

    [HideInInspector]
    public float maxDistance;

    [HideInInspector]
    public float speed;

    [SerializeField]
    private Sprite[] arrSprite; // sprite theo GetSprite_indexBox

    private float distance; // quang duong da truot sang phai

    private float direction = 1f;

    private void Update()
    {
        if (!this.isMoving)
        {
            return;
        }
        float step = this.direction * this.speed * Time.deltaTime;
        base.transform.position += new Vector3(step, 0f, 0f);
        this.distance += step;
        if (this.distance >= this.maxDistance)
        {
            this.direction = -1f;
        }
        else if (this.distance <= 0f)
        {
            this.direction = 1f;
        }
    }

    // sprite va text cua box
    public void GetTheSprite()
    {
        this.updateImageForBox();
        base.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = this.indext.ToString();
    }

    public void updateImageForBox()
    {
        base.GetComponent<SpriteRenderer>().sprite = this.arrSprite[Singleton<Snake>.Instance.GetSprite_indexBox(this.indext, Singleton<Snake>.Instance.listGameObject.Count)];
    }

    // hieu ung no box
    public void GetEffectBox()
    {
        GameObject pooledObject = Singleton<ObjectPools>.Instance.GetPooledObject(4, base.transform.position, Quaternion.identity);
        pooledObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
    }

    public void Reset()
    {
        this.isMoving = false;
        this.distance = 0f;
        this.direction = 1f;
        Singleton<ObjectPools>.Instance.Deactivate(base.gameObject);
    }

    private void OnBecameVisible()
    {
        if (!Singleton<Snake>.Instance.listBecameGameObject.Contains(base.gameObject))
        {
            Singleton<Snake>.Instance.listBecameGameObject.Add(base.gameObject);
        }
    }

    private void OnBecameInvisible()
    {
        Singleton<Snake>.Instance.listBecameGameObject.Remove(base.gameObject);
    }
}
