/*
 * Animates a rocket sprite along a curved three-point path to the locked region button, turning it
 * to face its motion. When the animation ends, the rocket hands itself back through KillMeAction.
 * Init must run first so the cached transform and previous position are set.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SmallRocket : MonoBehaviour
{
	private Transform myTransform = null;

	public System.Action<SmallRocket> KillMeAction;

	private Vector3[] path = null;
	private Vector3 prevPos;
	private Coroutine rotateCoroutine;


	public void Init()
	{
		myTransform = transform;
		prevPos = transform.position;
	}

	public Transform GetTransform
	{
		get
		{
			return myTransform != null ? myTransform : transform;
		}
	}

	public void StartMoveFromCatAndJumpToProgress (Vector3 positionFromCat, float time)
	{
		const float deltaY = 6f;

		float currentDeltaY = GuiController.Instance.MainGameWindow.GetRegionButtonsController().GetLockedButton().transform.position.y - positionFromCat.y;

		// Duration scales with vertical distance over 6 units: a 3-unit climb with time 2 lasts 1
		// second.
		float rateOfTime = currentDeltaY / deltaY;
		time *= rateOfTime;

		GeneratePath(positionFromCat);
		rotateCoroutine = StartCoroutine(RotateAtMovementDirection());
		Sequence sq = DOTween.Sequence();
		sq.Append(myTransform.DOPath(path, time, PathType.CatmullRom)
				.SetEase(Ease.OutCirc));
		sq.Join(myTransform.DOScale(myTransform.localScale * 0.5f, time*0.5f)
				.SetDelay(time * 0.5f));

		// At 0.1 seconds the scale reaches one over 0.1 seconds, then the sprite moves to order
		// 9999 on the Clouds layer.
		sq.Insert(0.1f, transform.DOScale(Vector3.one, 0.1f)
				.OnComplete(() =>
					{
						myTransform.gameObject.GetComponent<SpriteRenderer>().sortingOrder=9999 ;
						myTransform.gameObject.GetComponent<SpriteRenderer>().sortingLayerName="Clouds";
					})
		);
		// Cleanup stops the facing coroutine and restores scale and sorting order before invoking
		// KillMeAction, which must be set.
		sq.OnComplete(() =>
			{
				if (rotateCoroutine != null)
				{
					StopCoroutine(rotateCoroutine);
					rotateCoroutine = null;
				}
				this.path = null;
				myTransform.localScale = Vector3.one;
				myTransform.gameObject.GetComponent<SpriteRenderer>().sortingOrder=1;
				KillMeAction.Invoke(this);
			});
	}

	private IEnumerator RotateAtMovementDirection()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();

			var deltaPosition = myTransform.position - prevPos;

			if (deltaPosition != Vector3.zero)
			{
				// Atan2(x,y) measures from +Y, so moving right gives 90, applied as -90 around Z
				// to keep the sprite's up along the motion. A frame with no movement keeps the
				// last angle.
				var angle = (float)(Mathf.Atan2(deltaPosition.x, deltaPosition.y) / Mathf.PI * 180.0);
				if (angle < 0f)
				{
					angle += 360f;
				}

				transform.localEulerAngles = new Vector3(0f, 0f, angle * -1f);
			}

			prevPos = myTransform.position;
		}
	}

	private void GeneratePath (Vector3 startPosition)
	{
		// The random offset has x in -1.5..1.5, y of half the start height, and z of zero.
		Vector3 randomVector = new Vector2(Random.Range(-3f, 3f),startPosition.y) * 0.5f;

		path = new Vector3[3];
		path [0] = startPosition;
		path [1] = (GuiController.Instance.MainGameWindow.GetRegionButtonsController().GetLockedButton().transform.position + startPosition) / 3f + randomVector;
		path [2] = GuiController.Instance.MainGameWindow.GetRegionButtonsController().GetLockedButton().transform.position;
	}

}
