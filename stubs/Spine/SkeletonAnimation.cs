// Stand-in for spine-unity (namespace Spine.Unity): the SkeletonAnimation and SkeletonGraphic components,
// SkeletonDataAsset and MeshGenerator, plain. Nothing is drawn. Each component owns a Skeleton and an
// AnimationState that its Update advances by Time.deltaTime * timeScale, as the real components do. The
// game ships no skeleton files: a component left without a data asset gets a blank one, and every
// animation lasts one second (SkeletonData.DefaultDuration).
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public SkeletonData GetSkeletonData(bool quiet)
        {
            return new SkeletonData();
        }
    }

    public abstract class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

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
