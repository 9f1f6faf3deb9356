/*
 * Gives every child SpriteRenderer one shared alpha, sorting layer and order, so a sprite
 * hierarchy fades and sorts as a unit.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteGroup : MonoBehaviour
{
	private SpriteRenderer[] sprites;

	[SerializeField, Range(0.0f, 1.0f)] private float alpha = 1.0f;

	private void Awake()
	{
		// Renderers are collected once, and only children that are active at this moment are
		// included.
		this.sprites = this.GetComponentsInChildren<SpriteRenderer>();
	}

	private void SetNewAlpha(float alpha)
	{
		foreach (var item in this.sprites)
		{
			item.color = item.color.SetAlpha(this.Alpha);
		}
	}

	public float Alpha
	{
		get
		{
			return this.alpha;
		}
		set
		{
			this.alpha = Mathf.Clamp01(value);
			this.SetNewAlpha(this.alpha);
		}
	}

	public void SetOrderLayerId(int layer)
	{
		foreach (var item in this.sprites)
		{
			item.sortingLayerID = layer;
		}
	}

	public void SetOrder(int order, bool isAddOrder = false)
	{
		foreach (var item in this.sprites)
		{
			// With isAddOrder set, each order is shifted instead of replaced, so an order of 3
			// plus 2 becomes 5.
			item.sortingOrder = !isAddOrder ? order : (item.sortingOrder + order);
		}
	}

	private void OnValidate()
	{
		this.Awake();
		this.SetNewAlpha(this.alpha);
	}
}
