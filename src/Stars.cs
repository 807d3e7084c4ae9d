using UnityEngine;

/// <summary>
/// While the snake's magnet is on, a star within distanceMagnet of the head moves to it until it is
/// collected.
/// </summary>
public class Stars : MonoBehaviour
{
    [SerializeField]
    private float distanceMagnet;

    [SerializeField]
    private float speed;

    private bool isMagnet = false;

    private void Update()
    {
        Vector3 positionSnake = Singleton<Snake>.Instance.positionFinal.position;
        if (Singleton<Snake>.Instance.isMagnet && Vector3.Distance(base.transform.position, positionSnake) < this.distanceMagnet)
        {
            this.isMagnet = true;
        }
        if (this.isMagnet)
        {
            base.transform.position = Vector3.MoveTowards(base.transform.position, positionSnake, this.speed * Time.deltaTime);
        }
    }

    public void Reset()
    {
        this.isMagnet = false;
    }
}
