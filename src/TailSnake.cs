/*
 * Copies the tail sprite from the Snake held by LevelGame onto this object's SpriteRenderer at
 * start, skipping it when no LevelGame exists.
 */
using UnityEngine;

public class TailSnake : MonoBehaviour
{

    public float speed;

    public GameObject tailTargetObject;
    private Vector3 positionTailTarget;
    [SerializeField]
    private Transform tranformAfter;
    // Use this for initialization
    void Start()
    {
        if(FindObjectOfType<LevelGame>() != null)
        {
            GetComponent<SpriteRenderer>().sprite = Singleton<LevelGame>.Instance.snake.spriteTailSnake;
        }
    }
}
