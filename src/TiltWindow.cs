/*
 * Tilts the object toward the mouse: the cursor's offset from the screen centre, clamped to -1..1
 * on each axis, is smoothed over time and scaled by range into degrees around the starting
 * rotation, so the default range allows up to 5 degrees sideways and 3 vertically.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour
{
	private Transform	mTrans;
	private Quaternion	mStart;

	public Vector2	range = new Vector2(5f, 3f);

	private Vector2	mRot = Vector2.zero;

	void Start ()
	{
		mTrans	= transform;
		mStart	= mTrans.localRotation;
	}

	void Update ()
	{
		Vector3 mp = Input.mousePosition;

		float	px	= Screen.width * 0.5f;
		float	py	= Screen.height * 0.5f;

		float	x	= Mathf.Clamp((mp.x - px) / px, -1f, 1f);
		float	y	= Mathf.Clamp((mp.y - py) / py, -1f, 1f);
		mRot		= Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);

		mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
	}
}
