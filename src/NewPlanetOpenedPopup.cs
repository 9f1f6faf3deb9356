/*
 * A falling popup that hands out its magnet button object to callers.
 */
using UnityEngine;

public class NewPlanetOpenedPopup : FallAnimationPopup
{
	[SerializeField] private GameObject useMagnetButton;

	public GameObject GetUseMagnetButton()
	{
		return this.useMagnetButton;
	}
}
