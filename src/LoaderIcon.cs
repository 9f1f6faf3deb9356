/*
 * Plays a loading pulse across Images: all start at CLEAR_COLOR, then each gets an endless
 * sequence that waits, fades to WHITE_COLOR and back, each started 0.5/Speed seconds after the
 * previous one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoaderIcon : MonoBehaviour {

    public Image[] Images;
    public Color CLEAR_COLOR = new Color(0, 0, 0, 0);
    public Color WHITE_COLOR = new Color(0, 0, 0, 1);
    public float Speed = 1.5f;
    
    private IEnumerator Start() {
        
        for (int i = 0; i < Images.Length; i++) {
            Images[i].color = CLEAR_COLOR;
        }

        for (int i = 0; i < Images.Length; i++) {
            Sequence imageSeq = DOTween.Sequence();
            // With Speed 1.5, each loop waits 0.33 s, fades in over 0.33 s and out over 0.67 s,
            // about 1.33 s in all.
            imageSeq.Append(Images[i].DOColor(WHITE_COLOR, 0.5f / Speed).SetDelay(0.5f / Speed));
            imageSeq.Append(Images[i].DOColor(CLEAR_COLOR, 1f / Speed));
            imageSeq.SetLoops(-1);
            imageSeq.Play();
            yield return new WaitForSeconds(0.5f / Speed);
        }
    }
}
