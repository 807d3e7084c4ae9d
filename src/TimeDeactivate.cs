/*
 * Returns a pooled Spine effect to ObjectPools after timeDefaulDeactivate seconds of frame time
 * have built up.
 */
using Spine.Unity;
using UnityEngine;

public class TimeDeactivate : MonoBehaviour
{
    protected float timeDeactivate;
    [SerializeField]
    protected float timeDefaulDeactivate;
    SkeletonAnimation theSkeletonAnimation;
    // Use this for initialization
    void Start()
    {
        theSkeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        timeDeactivate += Time.deltaTime;
        if (timeDeactivate >= timeDefaulDeactivate)
        {
            Singleton<ObjectPools>.Instance.Deactivate(gameObject);
            // Pooled objects keep their fields, so the timer, track 0 and the setup pose are reset
            // for the next activation.
            timeDeactivate = 0;
            theSkeletonAnimation.state.ClearTrack(0);
            theSkeletonAnimation.skeleton.SetToSetupPose();
        }
    }
}
