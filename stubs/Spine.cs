// Stand-in for the Spine runtime (Spine.Unity.SkeletonAnimation): no skeleton is drawn; the animation
// state and the pose are kept so that effects can be played and reset.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public bool inSetupPose = true;

        public void SetToSetupPose() => inSetupPose = true;
    }

    public class AnimationState
    {
        private readonly Skeleton skeleton;

        /// <summary>The animation playing, or null.</summary>
        public string current;

        public AnimationState(Skeleton skeleton)
        {
            this.skeleton = skeleton;
        }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = animationName;
            skeleton.inSetupPose = false;
        }

        public void ClearTrack(int trackIndex) => current = null;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonAnimation()
        {
            skeleton = new Spine.Skeleton();
            state = new Spine.AnimationState(skeleton);
        }

        public Spine.AnimationState state { get; }
        public Spine.Skeleton skeleton { get; }
    }
}
