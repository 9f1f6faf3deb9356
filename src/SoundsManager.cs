/*
 * Mutes or unmutes each child AudioSource from the profile's settings, treating clips longer than
 * five seconds as music and shorter ones as sound effects.
 */
using UnityEngine;

public class SoundsManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ToggleSounds ();
	}
	
	public void ToggleSounds(){
		var b = BaseProfile.instance.soundEnabled;
		var c = BaseProfile.instance.musicEnabled;
		foreach (Transform child in this.transform) {
			var audio = child.GetComponent<AudioSource>();
			if(audio!=null){
				if (audio.clip.length > 5)
				{
					audio.mute = !c;
				}
                else
                {
					audio.mute = !b;
				}
			}
		}
	}
}
