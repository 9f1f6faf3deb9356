/*
 * Wraps one AudioSource that plays a clip for a fixed time. A DOTween delayed call stops it, then
 * fires a one-shot stop callback with this transform.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Sound3DItem : MonoBehaviour {
    public Action<Transform> PlaySoundIsStoppedEvent;
    private AudioSource source;
    private bool isPlaying;
    private Tween tweenPlay;

    public bool IsPlaying {
        get {
            return isPlaying;
        }
    }

    public void Init() {
        source = GetComponent<AudioSource>();
    }

    public void Play(AudioClip clip, float playTime) {
        source.clip = clip;
        source.volume = PlayerData.SoundVolume;
        source.Play();
        // The true argument makes the delay ignore Time.timeScale.
        tweenPlay = DOVirtual.DelayedCall(playTime, StopPlay, true);
        isPlaying = true;
    }

    public float Volume {
        set {
            source.volume = PlayerData.SoundVolume;
        }
    }

    public void StopPlay() {
        source.Stop();
        isPlaying = false;
        tweenPlay = null;
        if(PlaySoundIsStoppedEvent != null) {
            PlaySoundIsStoppedEvent.Invoke(transform);
        }
        // Cleared after invoking so that handlers added for one playback don't fire on the next.
        PlaySoundIsStoppedEvent = null;
    }

    public void HardStop() {
        tweenPlay.Kill();
        StopPlay();
    }
}
