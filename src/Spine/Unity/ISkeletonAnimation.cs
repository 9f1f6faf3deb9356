/*
 * Spine-Unity contracts for skeleton components: exposing an AnimationState, a Skeleton and its
 * data asset, and bone-update hooks raised at three stages of animating.
 */
using Spine;
using UnityEngine;

namespace Spine.Unity {
	/// <summary>
	/// Handlers receive the component being animated, so one handler can serve several skeletons.
	/// </summary>
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);

	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}

	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal; //triggered before the skeleton is animated
		event UpdateBonesDelegate UpdateWorld; //triggered after local animation but before the world to local space conversion
		event UpdateBonesDelegate UpdateComplete; //triggered after applying animation and constraints

		void LateUpdate (); //called in order to animate skeleton inside Unity
		Skeleton Skeleton { get; }
	}

	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
