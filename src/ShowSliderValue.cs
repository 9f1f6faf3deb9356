/*
 * Shows a 0..1 slider value as a whole percentage, e.g. 0.456 becomes 46%.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour
{
	public void UpdateLabel(float value)
	{
		Text	label	= GetComponent<Text>();

		if(label!= null)
		{		
			label.text	= Mathf.RoundToInt(value * 100) + "%";
		}
	}
}
