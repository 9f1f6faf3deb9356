/*
 * Moves a UI element to another parent and back while keeping its own layout. Init records the
 * starting parent, scale, anchored position, size and pivot, and SetNewParent reapplies them after
 * each reparent, because SetParent keeps the world placement and so changes the local values. Init
 * must run before either method.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UnblurUiElement : MonoBehaviour
{
	private RectTransform myRectTransform;

	private Transform parentDefault;

	private Vector3 scale;

	private Vector2 position;

	private Vector2 size;

	private Vector2 pivot;

	public void Init()
	{
		this.myRectTransform = base.GetComponent<RectTransform>();
		this.parentDefault = this.myRectTransform.parent;
		this.scale = this.myRectTransform.localScale;
		this.position = this.myRectTransform.anchoredPosition;
		this.size = this.myRectTransform.sizeDelta;
		this.pivot = this.myRectTransform.pivot;
	}

	public void SetNewParent(Transform newParent)
	{
		if (newParent == this.myRectTransform.parent)
		{
			return;
		}
		this.myRectTransform.SetParent(newParent);
		this.myRectTransform.localScale = this.scale;
		this.myRectTransform.anchoredPosition = this.position;
		this.myRectTransform.sizeDelta = this.size;
		this.myRectTransform.pivot = this.pivot;
	}

	public void SetDefaultParent()
	{
		this.SetNewParent(this.parentDefault);
	}
}
