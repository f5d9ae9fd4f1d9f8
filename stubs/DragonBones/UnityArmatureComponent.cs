// Stand-in for DragonBones' Unity runtime (namespace DragonBones): UnityArmatureComponent,
// its Animation and AnimationState. There is no armature or animation data here, so a state's
// totalTime is 0.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        private Animation _animation;

        public Animation animation
        {
            get { return _animation ?? (_animation = new Animation()); }
        }
    }

    public class Animation
    {
        /// <summary>Plays the named animation playTimes times (0: loop forever, -1: the data's own count).</summary>
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            return new AnimationState();
        }
    }

    public class AnimationState
    {
        /// <summary>Length of the animation in seconds: 0, as no animation data exists.</summary>
        public float totalTime { get; private set; }
    }
}
