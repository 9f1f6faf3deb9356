/*
 * Plays a one-shot flight of a cat image. The object appears at a position, pops up to its scale,
 * then flies to a target while shrinking, and switches itself off at the end. The running sequence
 * is kept so that destruction can stop it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Bubble : MonoBehaviour
{
    [SerializeField] private Image catImage;
    [SerializeField] private float flyTime = 0.8f;

    private Sequence flying;

    public void ShowAt(Vector3 position, Vector3 scale, Sprite sprite, GameObject pointToJump)
    {
        var myTransform = transform;
        myTransform.position = position;
        myTransform.localScale = Vector3.zero;
        catImage.sprite = sprite;

        flying = DOTween.Sequence();
        flying.Append(myTransform.DOScale(scale, flyTime * 0.25f).SetEase(Ease.OutBack));
        flying.Append(myTransform.DOMove(pointToJump.transform.position, flyTime).SetEase(Ease.InCubic));
        // Join runs the shrink alongside the move. With flyTime 0.8, the pop takes 0.2 s and the
        // whole flight takes 1.0 s, ending at 30% of the scale.
        flying.Join(myTransform.DOScale(scale * 0.3f, flyTime).SetEase(Ease.InSine));
        flying.OnComplete(() =>
        {
            flying = null;
            gameObject.SetActive(false);
        });
    }

    private void OnDestroy()
    {
        if (flying != null)
        {
            flying.Kill();
        }

        flying = null;
    }
}
