// Stand-in for the Spine runtime (namespace Spine): Skeleton, SkeletonData and AtlasPage, plain. Nothing is
// drawn, so a skeleton keeps nothing, not even the colour SetColor is given; SetColor lives here so callers
// with and without `using Spine.Unity` reach it. SkeletonData holds no skeleton file: FindAnimation answers
// any name with an animation of DefaultDuration (1 second).
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public void SetColor(Color color)
        {
        }
    }

    public class SkeletonData
    {
        public const float DefaultDuration = 1f;

        public Animation FindAnimation(string animationName)
        {
            return new Animation(DefaultDuration);
        }
    }

    // Named by TextureLoader in src/Spine; the game loads no atlas.
    public class AtlasPage
    {
    }
}
