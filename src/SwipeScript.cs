/*
 * Turns a drag into one of nine swipe directions. Each drag step snaps the pointer direction to
 * -1, 0 or 1 on each axis, and the latest step overwrites the stored swipe. OnEndDrag then reports
 * it through SwipedEvent, and OnBeginDrag resets it to None.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeScript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IEventSystemHandler
{
	private const float RoundValue = 0.35f;

	private TypeSwipe currentSwipe;

	public event Action<TypeSwipe> SwipedEvent;

	private void Awake()
	{
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		this.currentSwipe = TypeSwipe.None;
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Components within ±0.35 of zero become 0, and the rest become their sign. Example: a
		// delta of (10, 1) normalizes to about (0.995, 0.0995), snaps to (1, 0) and gives Right,
		// while (3, 4) gives (0.6, 0.8) and UpRight. A zero delta stays zero and gives None.
		Vector2 direction = eventData.delta.normalized;
		if (direction.x > -RoundValue && direction.x < RoundValue)
		{
			direction = direction.SetX(0f);
		}
		else
		{
			direction = direction.SetX(Math.Sign(direction.x));
		}
		if (direction.y > -RoundValue && direction.y < RoundValue)
		{
			direction = direction.SetY(0f);
		}
		else
		{
			direction = direction.SetY(Math.Sign(direction.y));
		}
		this.RefreshCurrentSwipe(direction);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (this.SwipedEvent != null)
		{
			this.SwipedEvent(this.currentSwipe);
		}
	}

	private void RefreshCurrentSwipe(Vector2 delta)
	{
		switch ((int)delta.x)
		{
		case -1:
			switch ((int)delta.y)
			{
			case -1:
				this.currentSwipe = TypeSwipe.DownLeft;
				break;
			case 0:
				this.currentSwipe = TypeSwipe.Left;
				break;
			case 1:
				this.currentSwipe = TypeSwipe.UpLeft;
				break;
			}
			break;
		case 0:
			switch ((int)delta.y)
			{
			case -1:
				this.currentSwipe = TypeSwipe.Down;
				break;
			case 0:
				this.currentSwipe = TypeSwipe.None;
				break;
			case 1:
				this.currentSwipe = TypeSwipe.Up;
				break;
			}
			break;
		case 1:
			switch ((int)delta.y)
			{
			case -1:
				this.currentSwipe = TypeSwipe.DownRight;
				break;
			case 0:
				this.currentSwipe = TypeSwipe.Right;
				break;
			case 1:
				this.currentSwipe = TypeSwipe.UpRight;
				break;
			}
			break;
		}
	}
}
