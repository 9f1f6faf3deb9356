/*
 * Each time the object is enabled, resets its image to black and the child text to transparent at
 * y −100, then fades the text in while sliding it to y 100 over one second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ComicsStepController : MonoBehaviour
{
    private Sequence _sequence = default;

    private void OnEnable()
    {
        var image = GetComponent<Image>();
        var text = GetComponentInChildren<Text>();
        var textTransform = text.GetComponent<RectTransform>();

        image.color = Color.black;
        textTransform.anchoredPosition = new Vector2(0f, -100f);
        text.color = new Color(1f,1f,1f,0f);
        
        // Kills a leftover sequence before building a new one, so two animations never drive the
        // same text.
        if (_sequence != null)
        {
            _sequence.Kill();
            _sequence = default;
        }

        _sequence = DOTween.Sequence();
        _sequence.Append(textTransform.DOAnchorPos(new Vector2(0f, 100f), 1f));
        _sequence.Join(text.DOColor(Color.white, 1f));
        _sequence.Play();
    }

    private void OnDisable()
    {
        // Stops the animation when hidden, so the next enable starts again from the reset state.
        if (_sequence != null)
        {
            _sequence.Kill();
            _sequence = default;
        }
    }
}
