// Stand-in for the Spine runtime (Spine.Unity.SkeletonAnimation): no skeleton is drawn; the animation
// state and the pose are kept so that effects can be played and reset.
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        /// <summary>The animation playing on track 0, or null.</summary>
        public string current;
        public bool loop;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = animationName;
            this.loop = loop;
        }

        public void ClearTrack(int trackIndex) => current = null;
    }

    public class Skeleton
    {
        public bool inSetupPose = true;

        public void SetToSetupPose() => inSetupPose = true;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state { get; } = new Spine.AnimationState();
        public Spine.Skeleton skeleton { get; } = new Spine.Skeleton();
    }
}
