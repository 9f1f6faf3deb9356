/*
 * Plays one coin reward. Show places the coin, mirrors it and starts a jump animation. After 0.9 s
 * the jump hides, a floating amount label appears at the coin bone, the coins are credited, and
 * the label rises and fades. When the tween ends, Reset restores the label, hides the coin
 * renderer and passes this object to CoinShowedAction. Init must run once before any Show, because
 * every cached reference is filled there.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class CoinObjectScript : MonoBehaviour
{
	[SerializeField] private Spine.Unity.SkeletonAnimation skeletonAnimationOfCoin;
	[SerializeField] private GameObject coinInfoGameObject;
	[SerializeField] private TextMesh coinsText;
	[SerializeField] private Transform coinBoneTransform;

	public Action<CoinObjectScript> CoinShowedAction;

	private CoinObjectInfoAlpha coinInfoAlpha;
	private MeshRenderer coinMeshRenderer;
	private GameObject skeletonAnimationGameObject;
	private Transform coinInfoTranform;
	private Transform myTransform;
	private MeshRenderer textMeshRenderer;
	private SpriteRenderer coinIcoSpriteRenderer;
	private Vector3 baseScale;

	private ulong tempCoin;

	public void Init()
	{
		this.skeletonAnimationGameObject = this.skeletonAnimationOfCoin.gameObject;
		this.coinMeshRenderer = this.skeletonAnimationGameObject.GetComponent<MeshRenderer>();
		this.coinInfoTranform = this.coinInfoGameObject.transform;
		this.coinInfoAlpha = this.coinInfoGameObject.GetComponent<CoinObjectInfoAlpha>();
		this.textMeshRenderer = this.coinsText.GetComponent<MeshRenderer>();
		this.coinIcoSpriteRenderer = this.coinInfoGameObject.GetComponentInChildren<SpriteRenderer>();
		// The text uses the icon's sorting layer and order, so the two are sorted as one.
		this.textMeshRenderer.sortingLayerID = this.coinIcoSpriteRenderer.sortingLayerID;
		this.textMeshRenderer.sortingOrder = this.coinIcoSpriteRenderer.sortingOrder;
		this.myTransform = transform;
		this.baseScale = this.myTransform.localScale;
	}

	public void Show(Vector3 position, ulong coins, string coinsTextString)
	{
		this.tempCoin = coins;
		this.skeletonAnimationGameObject.SetActive(true);
		this.coinInfoGameObject.SetActive(false);
		this.coinsText.text = coinsTextString;
		// Each channel is one minus a random value plus 0.5, so it lands between 0.5 and 1.5; a
		// roll of 0.2 gives 1.3.
		this.coinsText.color = new Color((1 - UnityEngine.Random.value) + 0.5f, ((1 - UnityEngine.Random.value) + 0.5f), ((1 - UnityEngine.Random.value) + 0.5f), 1);
		this.myTransform.position = position;
		var scale = this.baseScale;
		this.myTransform.localScale = this.baseScale;

		// Outside the safe zone the coin is mirrored whenever it sits right of its parent's
		// origin, so a base x scale of 1 at local x 2.5 becomes -1. Inside the zone, mirroring is
		// a coin toss.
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

		this.skeletonAnimationOfCoin.state.ClearTrack(1);
		this.skeletonAnimationOfCoin.state.SetAnimation(1, "coin_jump", false);

		// The renderer turns on only after the jump has started, since Reset left it off.
		DOVirtual.DelayedCall(0.05f, () => this.coinMeshRenderer.enabled = true);
		DOVirtual.DelayedCall(0.9f, this.StartShowHowMuchCoins);
	}

	private void StartShowHowMuchCoins()
	{
		this.skeletonAnimationGameObject.SetActive(false);
		this.coinInfoGameObject.SetActive(true);

		this.coinInfoTranform.position = this.coinBoneTransform.position;
		// The label's x scale takes the sign of the coin's, so on a mirrored coin the label's -1
		// times the coin's -1 keeps the amount readable.
		this.coinInfoTranform.localScale = new Vector3(Math.Abs(this.coinInfoTranform.localScale.x) * Mathf.Sign(this.myTransform.localScale.x), this.coinInfoTranform.localScale.y, this.coinInfoTranform.localScale.z);

		PlayerData.PlayerResourcesData.AddMoney(this.tempCoin, TypeMoney.Coin, true);
		this.tempCoin = 0;

		var sequence = DOTween.Sequence();
		sequence.Append(this.coinInfoTranform.DOLocalMoveY(this.coinInfoTranform.localPosition.y + 1.0f, 1.0f));
		sequence.Join(DOVirtual.Float(1, 0, 0.5f, value => this.coinInfoAlpha.Alpha = value).SetDelay(0.5f));
		sequence.OnComplete(this.Reset);
	}

	private void Reset()
	{
		this.coinInfoAlpha.Alpha = 1.0f;
		this.coinInfoGameObject.SetActive(false);
		this.skeletonAnimationGameObject.SetActive(true);
		this.coinMeshRenderer.enabled = false;

		if (this.CoinShowedAction != null)
		{
			this.CoinShowedAction(this);
		}
	}
}
