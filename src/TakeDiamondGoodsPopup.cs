/*
 * Shows a granted crystal amount with a spinning glow, then counts the number down to zero while
 * the popup closes. SetGoods must be called before OnPressYes, because it sets the count, the
 * translated word and the glow tween. OnDestroy kills both tweens so neither keeps updating after
 * the popup is gone.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class TakeDiamondGoodsPopup : ScaleGrowUpAnimationPopup
{
    [Header("Settings of popup window")]
    [SerializeField] private Text countText;
    [SerializeField] private Image imageGoods;
    [SerializeField] private Transform glowImage;
    [SerializeField] private SoundName moneyCashSound;

    private int count;
    private string translatedText;
    
    private Tweener tweenTaking;
    private Tweener glowing;

    public void SetGoods(int count, TypeMoney typeMoney)
    {
        this.count = count;
        this.imageGoods.sprite = StoreItems.FindGoodsSprite(count, typeMoney);
        
        Vector2 imgSize = this.imageGoods.sprite.textureRect.size;
        // Width follows the sprite's aspect ratio at the current height: a 200×100 sprite at
        // height 80 gets a width of 160.
        this.imageGoods.rectTransform.sizeDelta = new Vector2((imgSize.x / imgSize.y) * this.imageGoods.rectTransform.sizeDelta.y,
            this.imageGoods.rectTransform.sizeDelta.y);

        // A single crystal gets a half-size image and a smaller, raised glow.
        if (count == 1)
        {
            this.imageGoods.rectTransform.sizeDelta /= 2;
            this.glowImage.localPosition += Vector3.up * 2;
            this.glowImage.localScale /= 1.5f;
        }
        
        this.translatedText = count == 1 ? "crystall" : "crystalls";
        this.translatedText = Localizator.Translate(translatedText, SystemLanguage.Unknown);
        countText.text = $"{count} {translatedText}";
        
        this.glowing = this.glowImage.DOLocalRotate(new Vector3(0f, 0f, -360f), 3, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }
    

    protected override void OnPressYes()
    {
        base.OnPressYes();
        SoundController.Play2D(moneyCashSound);
        tweenTaking = DOVirtual.Float(1, 0, AnimTimeDisappear * 0.5f, (value) =>
        {
            // {0:0} rounds the shrinking amount to a whole number: count 10 at value 0.54 shows 5.
            countText.text = String.Format("{0:0} {1}", count * value, this.translatedText);
        });
    }

    private void OnDestroy()
    {
        if (tweenTaking != null)
        {
            tweenTaking.Kill();
        }

        tweenTaking = null;
        
        if (glowing != null)
        {
            glowing.Kill();
        }

        glowing = null;
    }
}
