using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Класс, который плавно меняет прозрачность изображения.
/// </summary>
[ExecuteInEditMode]
public class ImageAlphaChanging : MonoBehaviour
{
    /// <summary>
    /// Значение прозрачности с которого начинается перелив.
    /// </summary>
    [SerializeField]
    private float fromAlpha;

    /// <summary>
    /// Значение прозрачности которым перелив заканчивается.
    /// </summary>
    [SerializeField]
    private float toAlpha;

    /// <summary>
    /// Время за которое происходит полный переход от значения fromAlpha к значению toAlpha.
    /// </summary>
    [SerializeField]
    private float time;

    [SerializeField]
    private Ease easy;

    private Image image;
    private Tweener alphaChanging;

    private void Awake()
    {
        this.image = GetComponent<Image>();
        this.alphaChanging = DOVirtual.Float(this.fromAlpha, this.toAlpha, this.time, value =>
        {
            this.image.color = this.image.color.SetAlpha(value);
        }).SetEase(this.easy).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnValidate()
    {
        this.OnDestroy();
        this.Awake();
    }

    private void OnDestroy()
    {
        this.alphaChanging.Kill();
        this.alphaChanging = null;
    }
}
