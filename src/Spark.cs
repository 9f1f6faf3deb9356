/*
 * Flies the spark to a start point while spinning, then along a three-point curved path to the
 * progress bar, then refreshes progress and passes itself to KillMeAction. Init must run first,
 * because the tweens target the cached transform.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Spark : MonoBehaviour
{
	Transform myTransform;


	public System.Action<Spark> KillMeAction;

	private Vector3[] path;

	public void Init()
	{
		myTransform = transform;
	}

	public Transform GetTransform
	{
		get
		{

			return myTransform != null ? myTransform : transform;

		}
	}



	public void StartMoveFromCatAndJumpToProgress(Vector3 positionFromCat, float time)
	{
		GeneratePath(positionFromCat);

		
		Sequence seq = DOTween.Sequence();
		// The first leg takes time/1.5; for example, time 1.5 gives 1 second, and then the path
		// leg runs for the full time.
		seq.Append(myTransform.DOMove(positionFromCat, time/1.5f).SetEase(Ease.OutCubic));
		seq.Join(myTransform.DOLocalRotate(Vector3.zero.SetZ(UnityEngine.Random.Range
			(-1000f, 1000f)),time/1.5f, RotateMode.FastBeyond360));

		seq.Append(myTransform.DOPath(
			path,
			time,
			PathType.CatmullRom, PathMode.Ignore,
			10 /*Resolution*/));
		seq.Join(myTransform.DOLocalRotate(Vector3.zero.SetZ(UnityEngine.Random.Range
			(-1000f, 1000f)),time, RotateMode.FastBeyond360));

		seq.OnComplete(() =>
		{
			GuiController.Instance.MainGameWindow.RefreshCatProgress(false);
			path = null;
			KillMeAction.Invoke(this);
		});

	}


	private void GeneratePath(Vector3 startPosition)
	{
		// Scaling by 0.5 keeps each axis offset within -0.5 to 0.5.
		var randomOffset = new Vector2(UnityEngine.Random.Range(-1, 1f), UnityEngine.Random.Range(-1f, 1f)) * 0.5f;
		// The middle point is halfway between the start and the progress bar, shifted by the
		// random offset, so the Catmull-Rom curve bends through it.
		path = new[]
		{
			startPosition,
			(GuiController.Instance.MainGameWindow.GetProgressPosition + startPosition) / 2 +
			(Vector3) randomOffset,
			GuiController.Instance.MainGameWindow.GetProgressPosition,
		};
	}
}
