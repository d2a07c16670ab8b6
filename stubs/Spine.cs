// Stand-in for Spine's Unity runtime: only the animation name the scripts set, no skeleton.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string AnimationName;
    }
}
