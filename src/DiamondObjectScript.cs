/*
 * Plays one diamond reward in the same way as the coin effect. A jump animation runs first; after
 * 0.9 s a diamond label appears at the bone and rises while a shine flares, spins and shrinks, and
 * the whole group fades. Crediting is optional and is chosen by addToDiamonds when Show is called.
 * Reset hides everything and hands this object to DiamondShowedAction; Init must run first to fill
 * the cached references.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class DiamondObjectScript : MonoBehaviour
{
	[SerializeField] private Spine.Unity.SkeletonAnimation skeletonAnimationOfDiamond;
	[SerializeField] private Transform diamondBoneTransform;
	[SerializeField] private GameObject diamondInfoGameObject;
	[SerializeField] private Transform shineTransform;
	[SerializeField] private SoundName diamondSound;

	public Action<DiamondObjectScript> DiamondShowedAction;

	private MeshRenderer diamondMeshRenderer;
	private GameObject skeletonAnimationGameObject;
	private Transform diamondInfoTranform;
	private Transform myTransform;
	private SpriteGroup spriteGroup;
	private Vector3 baseScale;

	private ulong tempDianond;

	public void Init()
	{
		this.skeletonAnimationGameObject = this.skeletonAnimationOfDiamond.gameObject;
		this.diamondInfoTranform = this.diamondInfoGameObject.transform;
		this.spriteGroup = this.diamondInfoGameObject.GetComponent<SpriteGroup>();
		this.myTransform = transform;
		this.baseScale = this.myTransform.localScale;
		this.diamondMeshRenderer = this.skeletonAnimationOfDiamond.GetComponent<MeshRenderer>();
	}

	public void Show(Vector3 position, ulong diamonds, bool addToDiamonds)
	{
		this.tempDianond = diamonds;
		this.skeletonAnimationGameObject.SetActive(true);
		this.diamondInfoGameObject.SetActive(false);

		this.myTransform.position = position;
		var scale = this.baseScale;
		this.myTransform.localScale = this.baseScale;

		// Mirroring follows the coin rule: right of the parent origin outside the safe zone,
		// random inside it.
		var safeZone = CatsLifeZone.IsPointInSafeZone(this.myTransform.localPosition);
		if (safeZone == false)
		{
			scale.x = scale.x * ((this.myTransform.localPosition.x > 0) ? -1 : 1);
		}
		else
		{
			scale.x = scale.x * ((UnityEngine.Random.value > 0.5f) ? -1 : 1);
		}
		this.myTransform.localScale = scale;

		this.skeletonAnimationOfDiamond.state.ClearTrack(1);
		this.skeletonAnimationOfDiamond.state.SetAnimation(1, "coin_jump", false);

		DOVirtual.DelayedCall(0.05f, () => this.diamondMeshRenderer.enabled = true);
		DOVirtual.DelayedCall(0.9f, () => this.StartShowAniamtionDiamond(addToDiamonds));
	}

	private void StartShowAniamtionDiamond(bool addToDiamonds)
	{
		this.skeletonAnimationGameObject.SetActive(false);
		this.diamondInfoGameObject.SetActive(true);

		this.diamondInfoTranform.position = this.diamondBoneTransform.position;
		// With addToDiamonds false the effect only plays, and nothing is credited.
		if (addToDiamonds == true)
		{
			PlayerData.PlayerResourcesData.AddMoney(this.tempDianond, TypeMoney.Diamond, true);
		}
		this.tempDianond = 0;
		SoundController.Play2D(this.diamondSound);

		var sequence = DOTween.Sequence();
		sequence.Append(this.diamondInfoTranform.DOLocalMoveY(this.diamondInfoTranform.localPosition.y + 1.0f, 1.0f));
		// Both shine scale tweens act on one transform, and the second waits 0.25 s, so they run
		// back to back: up to 6 in the first quarter second, then down to 0.1 in the next.
		sequence.Join(this.shineTransform.DOScale(6.0f, 0.25f));
		sequence.Join(this.shineTransform.DOLocalRotate(new Vector3(0, 0, 90), 0.5f, RotateMode.FastBeyond360));
		sequence.Join(this.shineTransform.DOScale(0.1f, 0.25f).SetDelay(0.25f));
		// The group fades from 1 to 0 over the second half of the one-second rise.
		sequence.Join(DOVirtual.Float(1, 0, 0.5f, value => this.spriteGroup.Alpha = value).SetDelay(0.5f));

		sequence.OnComplete(this.Reset);
	}

	private void Reset()
	{
		this.spriteGroup.Alpha = 1.0f;
		// Unlike the coin, the skeleton is left inactive here, and Show reactivates it.
		this.skeletonAnimationGameObject.SetActive(false);
		this.diamondInfoGameObject.SetActive(false);
		this.diamondMeshRenderer.enabled = false;
		// Rotation is zeroed so the next 90 degree spin starts from rest. Scale needs no reset,
		// because the next flare tweens up from 0.1 anyway.
		this.shineTransform.localEulerAngles = Vector3.zero;

		if (this.DiamondShowedAction != null)
		{
			this.DiamondShowedAction(this);
		}
	}
}
