// Stand-in for Spine's Unity runtime (Spine.Unity.SkeletonAnimation): display only, it keeps the
// animation name and time scale that are set on it.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string AnimationName;
        public float timeScale = 1;
    }
}
