// Stand-in for DragonBones' Unity runtime (namespace DragonBones): UnityArmatureComponent,
// its Animation and AnimationState. There is no armature or animation data here, so a state's
// totalTime is 0; Animation keeps the name of the animation last asked for.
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
        public string lastAnimationName { get; private set; }

        public AnimationState lastAnimationState { get; private set; }

        /// <summary>Plays the named animation playTimes times (0: loop forever, -1: the data's own count).</summary>
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (animationName != null)
            {
                lastAnimationName = animationName;
            }
            lastAnimationState = new AnimationState(lastAnimationName, playTimes);
            return lastAnimationState;
        }
    }

    public class AnimationState
    {
        public string name { get; private set; }

        public int playTimes { get; private set; }

        /// <summary>Length of the animation in seconds: 0, as no animation data exists.</summary>
        public float totalTime { get; private set; }

        internal AnimationState(string name, int playTimes)
        {
            this.name = name;
            this.playTimes = playTimes;
        }
    }
}
