/*
 * Plays a one-off cloud burst at a given local position and scale, hides it after half a second
 * and hands the object to CloudShowedAction.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class MergeCloudObjectScript : MonoBehaviour
{
	[SerializeField] private Spine.Unity.SkeletonAnimation skeletonAnimationOfDiamond;

	public Action<MergeCloudObjectScript> CloudShowedAction;

	private MeshRenderer meshRenderer;
	private Transform myTransform;

	public void Init()
	{
		this.myTransform = transform;
		this.meshRenderer = this.skeletonAnimationOfDiamond.GetComponent<MeshRenderer>();
	}

	public void Show(Vector3 position, Vector3 scale)
	{
		// Position is local here, while the coin and diamond effects place themselves in world
		// space.
		this.myTransform.localPosition = position;
		this.myTransform.localScale = scale;

		this.skeletonAnimationOfDiamond.state.ClearTrack(0);
		this.skeletonAnimationOfDiamond.state.SetAnimation(0, "expl", false);

		DOVirtual.DelayedCall(0.01f, () => this.meshRenderer.enabled = true);
		// The hide comes at a fixed 0.5 s, whatever the animation's own length.
		DOVirtual.DelayedCall(0.5f, this.Reset);
	}

	private void Reset()
	{
		this.meshRenderer.enabled = false;

		if (this.CloudShowedAction != null)
		{
			this.CloudShowedAction(this);
		}
	}
}
