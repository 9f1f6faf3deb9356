/*
 * Fades a coin icon and its amount text together by one alpha value, and because it also runs in
 * edit mode, moving the inspector slider previews the fade.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CoinObjectInfoAlpha : MonoBehaviour
{
	[SerializeField] private SpriteRenderer coinIco;
	[SerializeField] private TextMesh text;
	[SerializeField, Range(0.0f, 1.0f)] private float alpha = 1.0f;

	public float Alpha
	{
		get
		{
			return this.alpha;
		}
		set
		{
			// Only the alpha channel changes, so a tint set elsewhere, such as the random text
			// colour, is kept.
			this.alpha = Mathf.Clamp01(value);
			this.SetNewAlpha(this.alpha);
		}
	}

	private void SetNewAlpha(float alpha)
	{
		var texColor = this.coinIco.color;
		var textColor = this.text.color;

		texColor.a = textColor.a = alpha;

		this.coinIco.color = texColor;
		this.text.color = textColor;
	}

	private void OnValidate()
	{
		this.SetNewAlpha(this.alpha);
	}
}
