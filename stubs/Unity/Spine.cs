// Stand-in for the Spine runtime (Spine, Spine.Unity): records the animations the scripts set;
// nothing is drawn.
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; internal set; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class AnimationState
    {
        public event TrackEntryDelegate Complete;

        /// <summary>The last animation set on any track.</summary>
        public string current { get; private set; }

        /// <summary>Records the animation; a one-shot one completes at once.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = animationName;
            var entry = new TrackEntry { Animation = new Animation { Name = animationName } };
            if (!loop) Complete?.Invoke(entry);
            return entry;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object
    {
    }

    public class SkeletonGraphic : Behaviour
    {
        public AnimationState AnimationState { get; } = new AnimationState();
    }

    public class SkeletonAnimation : Behaviour
    {
        public string AnimationName;
        public float timeScale = 1f;
        public SkeletonDataAsset skeletonDataAsset;

        public void Initialize(bool overwrite)
        {
        }
    }
}
