using UnityEngine;

public class ScrollBackground : MonoBehaviour
{
    private MeshRenderer theMeshRenderer;
    private float offsetY;
    [SerializeField] private float startY;
    [SerializeField] private float speed;
    // Start is called before the first frame update
    void Start()
    {
        startY = transform.position.y;
        theMeshRenderer = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The texture offset follows the distance moved since Start, so the background appears to
        // scroll with the camera.
        float distanceY = transform.position.y - startY;
        offsetY = distanceY * speed;
        theMeshRenderer.material.mainTextureOffset = new Vector2(0, offsetY);
    }
}
