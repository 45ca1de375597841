// Stand-in for the Spine runtime (namespace Spine) and the Spine-Unity components (global):
// plain declarations, nothing is loaded or animated.
using UnityEngine;

namespace Spine
{
    public class Skeleton { }
    public class Bone { }
    public class Slot { }
    public class SlotData { }
    public class Skin { }
    public class SkeletonData { }
    public class Animation { }
    public class AnimationStateData { }
    public class Event { }
    public class EventData { }
    public class TrackEntry { }
    public enum AttachmentType { }
    public enum Format { }

    public class AnimationState
    {
        public delegate void StartEndDelegate(int trackIndex);
    }
}

public class SkeletonDataAsset
{
    // Loads the skeleton data off the main thread in the game; here the load is done at once.
    public class SpineThread
    {
        public bool isDone;
        public void run() { isDone = true; }
    }

    public void PreLoad(SpineThread thread, string[] replaces) { }
}

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string[] replaces;
    public virtual void Reset() { }
}

public class SkeletonAnimation : SkeletonRenderer { }
public class SkeletonAnimationColor : MonoBehaviour { }
public class SkeletonUtility : MonoBehaviour { }
public class SkeletonUtilityBone : MonoBehaviour { }
public class BoneFollower : MonoBehaviour { }
public class AtlasAsset { }
