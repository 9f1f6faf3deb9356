/*
 * Plays the shared tap sound whenever this UI element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TapSound : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData) {
        TapSourceSingleton.PlayTap();
    }
}
