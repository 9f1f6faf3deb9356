/*
 * Controls a laboratory menu button: an enabled or disabled sprite together with raycast blocking,
 * glow and attention markers, and a Spine head animation. Each of the two animation triggers plays
 * at most once until ResetAnimConditionState clears its flag. The GameObject name decides which
 * glow rule applies: the "UpgradeShop" button uses only SetGlowing, and every other button uses
 * the count-based SetBuiyngPossibility.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

[RequireComponent(typeof(CanvasGroup))]
public class ButtonInLaboratory : MonoBehaviour
{
    [SerializeField]
    private Image backImageOfButton;

    [SerializeField]
    private CanvasGroup canvasGroupOfButton;

    [SerializeField]
    private Sprite spriteOfActivatedButton;

    [SerializeField]
    private Sprite spriteOfDisabledButton;

    [SerializeField]
    private Image glowing;

    [SerializeField]
    private GameObject attentionObject;

    [SerializeField]
    private SkeletonGraphic skeletonAnimationHead;

    private bool isFirstHeadAnimPlayed;

    private bool isSecondHeadAnimPlayed;

    public void SetActivityOfButton(bool value)
    {
        // With raycasts blocked off, clicks do not reach the button while the disabled sprite is
        // shown.
        this.canvasGroupOfButton.blocksRaycasts = value;
        this.backImageOfButton.sprite = value ? this.spriteOfActivatedButton : this.spriteOfDisabledButton;
    }

    public void ResetAnimConditionState()
    {
        this.isFirstHeadAnimPlayed = false;
        this.isSecondHeadAnimPlayed = false;
    }

    /// <summary>
    /// Спрать анимацию стука головой.
    /// </summary>
    public void AnimBuyingPossibility()
    {
        // The flag keeps repeated refreshes from restarting the animation; only
        // ResetAnimConditionState re-arms it.
        if (this.isFirstHeadAnimPlayed)
        {
            return;
        }

        this.isFirstHeadAnimPlayed = true;
        // Clearing the tracks makes the clip start from its beginning on track 0, and it plays
        // once without looping.
        this.skeletonAnimationHead.AnimationState.ClearTracks();
        skeletonAnimationHead.AnimationState.SetAnimation(0, "animation", false);
    }

    /// <summary>
    /// Спрать анимацию ахлопывания кота.
    /// </summary>
    public void AnimAdditionalBuyingPossibility()
    {
        if (this.isSecondHeadAnimPlayed)
        {
            return;
        }

        // This has its own flag, separate from the first animation, so a count of 2 or more
        // triggers both in one SetBuiyngPossibility call, and the later call restarts track 0.
        this.isSecondHeadAnimPlayed = true;
        this.skeletonAnimationHead.AnimationState.ClearTracks();
        skeletonAnimationHead.AnimationState.SetAnimation(0, "animation", false);
    }

    /// <summary>
    /// Настроить индикацию возможности покупки.
    /// </summary>
    /// <param name="amount">Количество доступных покупок.</param>
    public bool SetBuiyngPossibility(int amount)
    {
        if(this.glowing != null && this.gameObject.name != "UpgradeShop")
        {
            this.glowing.gameObject.SetActive(amount > 0);
            if (this.glowing.gameObject.activeSelf)
            {
                this.AnimBuyingPossibility();
            }

            if (amount>1)
            {
                this.AnimAdditionalBuyingPossibility();
            }
        }

        // The result depends only on amount: e.g. 3 returns true even when glowing is missing or
        // this is the "UpgradeShop" button.
        return amount > 0;
    }

    /// <summary>
    /// Включить/выключить заигрыш кнопки Самосовершенствования.
    /// </summary>
    /// <param name="value">Включить/выключить.</param>
    public bool SetGlowing(bool value)
    {
        // Returns false for any other button or a missing glow image, whatever value was passed.
        if (this.glowing != null && this.gameObject.name == "UpgradeShop")
        {
            this.glowing.gameObject.SetActive(value);
            return value;
        }

        return false;
    }

    public bool SetAttention(bool value)
    {
        this.attentionObject.SetActive(value);

        return value;
    }
}
