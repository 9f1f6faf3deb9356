// Stand-in for spine-unity (namespace Spine.Unity): the SkeletonAnimation and SkeletonGraphic components,
// SkeletonDataAsset and MeshGenerator, plain. Nothing is drawn. Each component owns a Skeleton (its colour)
// and an AnimationState that its Update advances by Time.deltaTime * timeScale, as the real components do;
// AnimationName/loop, when set, start track 0 on Initialize. The data asset is a plain list of animation
// names and durations; a component left without one gets a blank asset, whose every animation lasts one
// second (SkeletonData.DefaultDuration).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public class AnimationInfo
        {
            public string name;
            public float duration;
        }

        public List<AnimationInfo> animations = new List<AnimationInfo>();

        public SkeletonData GetSkeletonData(bool quiet)
        {
            List<Animation> list = new List<Animation>();
            foreach (AnimationInfo info in animations)
            {
                list.Add(new Animation(info.name, info.duration));
            }
            return new SkeletonData(list);
        }
    }

    public abstract class SkeletonRenderer : MonoBehaviour, ISkeletonComponent, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;
        public string AnimationName;
        public bool loop;

        // The skeleton and state belong to the component that made them: a clone made by Instantiate, which
        // copies this reference, makes its own.
        private class Instance
        {
            public SkeletonRenderer owner;
            public Skeleton skeleton;
            public AnimationState state;
        }

        [NonSerialized] private Instance instance;

        public Skeleton skeleton
        {
            get
            {
                Initialize(false);
                return instance.skeleton;
            }
        }

        public AnimationState state
        {
            get
            {
                Initialize(false);
                return instance.state;
            }
        }

        public Skeleton Skeleton
        {
            get { return skeleton; }
        }

        public AnimationState AnimationState
        {
            get { return state; }
        }

        public SkeletonDataAsset SkeletonDataAsset
        {
            get { return skeletonDataAsset; }
        }

        public void Initialize(bool overwrite)
        {
            if (instance != null && ReferenceEquals(instance.owner, this) && !overwrite)
            {
                return;
            }
            if (skeletonDataAsset == null)
            {
                skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            }
            instance = new Instance
            {
                owner = this,
                skeleton = new Skeleton(),
                state = new AnimationState(skeletonDataAsset.GetSkeletonData(false))
            };
            if (!string.IsNullOrEmpty(AnimationName))
            {
                instance.state.SetAnimation(0, AnimationName, loop);
            }
        }

        public void ClearState()
        {
            state.ClearTracks();
        }

        public virtual void Awake()
        {
            Initialize(false);
        }

        public virtual void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonAnimation : SkeletonRenderer
    {
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonGraphic : SkeletonRenderer
    {
    }

    // Named by MeshGeneratorBuffers in src/Spine/Unity; nothing here generates meshes.
    public class MeshGenerator
    {
    }
}
