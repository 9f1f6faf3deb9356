// Stand-in for the Spine runtime (namespace Spine): Skeleton, SkeletonData and AtlasPage, plain. A skeleton
// keeps only its colour (r, g, b, a); SetColor lives here so callers with and without `using Spine.Unity`
// reach it. SkeletonData is a list of animations with durations; a blank one (no animations listed)
// answers FindAnimation for any name with an animation of DefaultDuration (1 second).
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public float r = 1f, g = 1f, b = 1f, a = 1f;

        public void SetColor(Color color)
        {
            r = color.r;
            g = color.g;
            b = color.b;
            a = color.a;
        }
    }

    public class SkeletonData
    {
        public const float DefaultDuration = 1f;

        internal static readonly SkeletonData Blank = new SkeletonData(new List<Animation>());

        private readonly List<Animation> animations;

        public SkeletonData(List<Animation> animations)
        {
            this.animations = animations;
        }

        public Animation FindAnimation(string animationName)
        {
            foreach (Animation animation in animations)
            {
                if (animation.Name == animationName)
                {
                    return animation;
                }
            }
            return animations.Count == 0 ? new Animation(animationName, DefaultDuration) : null;
        }
    }

    // Named by TextureLoader in src/Spine; the game loads no atlas.
    public class AtlasPage
    {
        public string name;
    }
}
