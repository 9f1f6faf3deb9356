/*
 * Swaps region backgrounds with a scale-and-fade transition and, each frame while the scroll snap
 * is moving, keeps the game objects and the UFO lined up horizontally with a region background.
 * Init must run before StartChangeRegion and Update, because it caches the image transforms the
 * tween uses and the horizontal offset Update adds. StartChangeRegion puts the old sprite on the
 * upper image and the new one on the lower image, then fades the upper image out. EndChange then
 * copies the lower sprite up, restores colors and scales, and raises BackGroundChangedEvent once.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BackGroundChangerScript : MonoBehaviour
{
    /// <summary>
    /// Событие, которое срабатывает после смены фона.
    /// </summary>
    public event Action BackGroundChangedEvent;

    #region SerializeFields
    [SerializeField]
    private Image backGroundAboveImage;

    [SerializeField]
    private Image backGroundUnderImage;

    [SerializeField]
    private Transform gameObjectsTransform;

    [SerializeField]
    private Transform ufoTransform;

    [SerializeField]
    private Ease easeAnimate;

    [SerializeField]
    private UnityEngine.UI.Extensions.HorizontalScrollSnap horizontalScrollSnap;
    #endregion

    #region privateFields
    private Transform backGroundAboveTransfrom;
    private Transform backGroundUnderTransfrom;
    #endregion
    [SerializeField]
    private Transform[] backgrounds;
    [SerializeField]
    private Transform contentBg;

    private int currRegion;
    private int followingRegion;

    /// <summary>
    /// World-space x of the right screen edge, added to a background's x to place the followers.
    /// </summary>
    private float shift;

    public void Init()
    {
        int count = PlayerData.PlayerProgressData.GetCountOpenedRegions;
        // Needs a camera tagged as main; the top-right screen corner is converted at 10 units
        // depth and only its x is kept.
        shift = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10)).x;

        currRegion = PlayerData.ActualRegion;

        this.backGroundAboveTransfrom = this.backGroundAboveImage.transform;
        this.backGroundUnderTransfrom = this.backGroundUnderImage.transform;
    }

    public void StartChangeRegion(int idNewRegion, bool withAnim = false, float timeAnim = 0.5f)
    {
        var actualBack = CatsAndUniversesDB.GetSpriteOfRegionInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, PlayerData.ActualRegion);
        var newBack = CatsAndUniversesDB.GetSpriteOfRegionInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, idNewRegion);
        // The upper image shows the current region's sprite even when withAnim is false, and then
        // nothing else changes.
        this.backGroundAboveImage.sprite = actualBack;
        if (!withAnim)
        {
            return;
        }

        this.backGroundUnderImage.sprite = newBack;
        // When the region does not change, EndChange runs at once, so subscribers are still
        // notified without any tween.
        if (PlayerData.ActualRegion == idNewRegion)
        {
            this.EndChange();
            return;
        }

        this.currRegion = PlayerData.ActualRegion;
        this.followingRegion = idNewRegion;

        // The three tweens are joined, so over timeAnim the upper image and game objects scale to
        // 1 while the upper image fades to transparent, revealing the new sprite underneath; the
        // sequence's ease applies to the whole group.
        var sequenceOfAnim = DOTween.Sequence().SetEase(this.easeAnimate);
        sequenceOfAnim.Append(this.backGroundAboveTransfrom.DOScale(1f, timeAnim));
        sequenceOfAnim.Join(this.gameObjectsTransform.DOScale(1f, timeAnim));
        sequenceOfAnim.Join(this.backGroundAboveImage.DOFade(0f, timeAnim));
        sequenceOfAnim.OnComplete(this.EndChange);
    }

    private void EndChange()
    {
        // The upper image takes the new sprite and becomes opaque again, so the visible picture
        // stays the same while the images are reset for the next change.
        this.backGroundAboveImage.sprite = this.backGroundUnderImage.sprite;
        this.backGroundUnderImage.color = this.backGroundAboveImage.color = Color.white;
        this.gameObjectsTransform.localScale = this.backGroundUnderTransfrom.localScale = this.backGroundAboveTransfrom.localScale = Vector3.one;
        if (this.BackGroundChangedEvent != null)
        {
            this.BackGroundChangedEvent();
        }

        // Subscribers are dropped after every change, so a handler must be added again for each
        // change it should hear about.
        this.BackGroundChangedEvent = null;
    }

    void Update()
    {
        if (horizontalScrollSnap._moveStarted)
        {
            // The followers track the current region's background while the next one is still
            // beyond x = 7.1, and the next one after that; e.g. the next background at x = 8
            // places them at the current background's x plus shift.
            if (backgrounds[followingRegion].transform.position.x > 7.1f)
            {
                Vector3 newPosGameObjects = gameObjectsTransform.localPosition;
                Vector3 newPosUFO = ufoTransform.localPosition;
                newPosGameObjects.x = backgrounds[currRegion].transform.position.x + shift;
                newPosUFO.x = backgrounds[currRegion].transform.position.x + shift;
                gameObjectsTransform.localPosition = newPosGameObjects;
                ufoTransform.localPosition = newPosUFO;
            }
            else
            {
                Vector3 newPosGameObjects = gameObjectsTransform.localPosition;
                Vector3 newPosUFO = ufoTransform.localPosition;
                newPosGameObjects.x = backgrounds[followingRegion].transform.position.x + shift;
                newPosUFO.x = backgrounds[followingRegion].transform.position.x + shift;
                gameObjectsTransform.localPosition = newPosGameObjects;
                ufoTransform.localPosition = newPosUFO;
            }
        }
    }
}
