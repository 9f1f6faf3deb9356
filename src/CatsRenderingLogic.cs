/*
 * Draws a cat from several sprites and a text label, keeps them depth-sorted by height, and drives
 * fade and light-flash effects. Init must run first, because FixedUpdate, LateUpdate and the light
 * flash use what it caches. FixedUpdate re-sorts whenever local y has drifted more than 0.1 since
 * the last sort, then raises ChangedPositionEvent. LateUpdate holds the label's world scale fixed
 * while its parents scale.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class CatsRenderingLogic : MonoBehaviour
{
    #region Public events

    public event Action ChangedPositionEvent;

    #endregion
    
    #region Editor private fields
    
    [SerializeField]
    private SpriteRenderer catSprite;
    [SerializeField]
    private SpriteRenderer shadowSprite;
    [SerializeField]
    private SpriteRenderer hatSprite;
    [SerializeField]
    private SpriteRenderer lightSprite;
    [SerializeField]
    private MeshRenderer textMeshRenderer;

    #endregion

    #region Private fields

    private Transform myTransform;
    private float lastYPosition;
    private int mainOrder;    
    TextMesh textMesh;
    Transform textTransform;
    Vector3 baseLossyScaleText;
    private Sequence lightingSequence;
    #endregion

    #region Mono methods

    public void Init()
    {
        myTransform = transform;
        // Putting the label on the cat sprite's sorting layer lets its sortingOrder compete with
        // the sprites.
        textMeshRenderer.sortingLayerID = catSprite.sortingLayerID;
        textMesh = textMeshRenderer.GetComponent<TextMesh>();
        textTransform = textMeshRenderer.transform;
        // The label's target world scale is twice its scale at Init, and LateUpdate restores it
        // every frame.
        baseLossyScaleText = textTransform.lossyScale*2;
        baseScale = lightSprite.transform.localScale;
    }

    private void FixedUpdate()
    {
        if (Mathf.Abs(lastYPosition - myTransform.localPosition.y) > 0.1f)
        {
            lastYPosition = myTransform.localPosition.y;
            ChangedPosition();
        }
    }

    #endregion

    #region Private methods

    private void ChangedPosition()
    {
        // Lower y gives a higher order, so lower cats draw in front. For example, y 1.234 gives
        // 18766 for the shadow, 18767 for the cat and label, 18768 for the hat and 18769 for the
        // light.
        var orderOfSprite = 20000 - Mathf.RoundToInt(lastYPosition * 1000);
        shadowSprite.sortingOrder = orderOfSprite++;
        textMeshRenderer.sortingOrder = catSprite.sortingOrder = orderOfSprite++;
        hatSprite.sortingOrder = mainOrder = orderOfSprite++;
        lightSprite.sortingOrder = orderOfSprite;
        // Passes round(y*100) to SetZ, so y 1.234 gives 123.
        myTransform.localPosition = myTransform.localPosition.SetZ(Mathf.RoundToInt(myTransform.localPosition.y*100));
        if (ChangedPositionEvent != null)
            ChangedPositionEvent();
    }

    #endregion

    #region Public methods

    public void HideCat(float time, Action callback = null)
    {
        // Fades the alpha of the cat, shadow, hat and label linearly from 1 to 0 over time
        // seconds, leaving the light alone. The callback runs when the fade completes.
        DOVirtual.Float(1, 0, time, (value) =>
        {
            catSprite.color = catSprite.color.SetAlpha(value);
            shadowSprite.color = shadowSprite.color.SetAlpha(value);
            hatSprite.color = hatSprite.color.SetAlpha(value);
            textMesh.color = textMesh.color.SetAlpha(value);
        }).SetEase(Ease.Linear).OnComplete(() => 
        {
            if (callback != null)
                callback();
        });
    }

    public void ShowCat()
    {
        catSprite.color = catSprite.color.SetAlpha(1f);
        shadowSprite.color = shadowSprite.color.SetAlpha(1f);
        hatSprite.color = hatSprite.color.SetAlpha(1f);
        textMesh.color = textMesh.color.SetAlpha(1f);
    }

    
    public bool VisibleLight
    {
        set
        {
            lightSprite.enabled = value;
            if (!value)
                return;
            // Kills the previous flash and resets alpha and scale, so each flash starts from the
            // scale captured in Init.
            lightingSequence.Kill();
            lightSprite.color = lightSprite.color.SetAlpha(0f);
            lightSprite.transform.localScale = baseScale;
            // The light fades in over 0.3 s, then fades out over 0.4 s after a 0.2 s delay while
            // the joined tweens stretch it to 3 in Y and 0.5 in X. Completion hides the light and
            // clears the field.
            lightingSequence = DOTween.Sequence()
                .Append(lightSprite.DOFade(1, 0.3f).SetEase(Ease.InOutQuint))
                .Append(lightSprite.DOFade(0, 0.4f).SetEase(Ease.InSine).SetDelay(0.2f))
                .Join(lightSprite.transform.DOScaleY(3, 0.4f).SetEase(Ease.InSine))
                .Join(lightSprite.transform.DOScaleX(0.5f, 0.4f).SetEase(Ease.InSine))
                .OnComplete(() =>
                {
                    lightSprite.enabled = false;
                    lightingSequence = null;
                });
        }
    }
    
    public bool VisibleShadow
    {
        set { shadowSprite.enabled = value; }
    }

    public bool VisibleHat
    {
        set
        {
            hatSprite.enabled = value;            
        }
    }

    public SpriteRenderer CatRenderingSpriteRenderer { get { return catSprite; } }

    public Sprite HatSprite { set { hatSprite.sprite = value; } }

    public Sprite CatSprite
    {
        set { catSprite.sprite = value; }
    }

    public string LevelText
    {
        set
        {
            textMesh.text = value;
        }
    }

    public bool VisibleText
    {
        set
        {
            textMeshRenderer.enabled = value;
        }
    }
    

    #endregion
    private void LateUpdate()
    {
        if (!textMeshRenderer.enabled)
            return;
        // Each factor is the ratio of target to current world scale on one axis. For example, a
        // target x of 2 with a current lossy x of 0.5 multiplies local x by 4, bringing world x
        // back to 2.
        var newScaleX = (baseLossyScaleText.x / textTransform.lossyScale.x);
        var newScaleY = (baseLossyScaleText.y / textTransform.lossyScale.y);
        var newScaleZ = (baseLossyScaleText.z / textTransform.lossyScale.z);
        textTransform.localScale = new Vector3(textTransform.localScale.x * newScaleX, 
            textTransform.localScale.y * newScaleY, 
            textTransform.localScale.z * newScaleZ);
    }
    
    private Vector3 baseScale;

    private void OnDisable()
    {
        // Stops a running flash when the object is disabled and hides the light.
        if (lightingSequence == null)
            return;
        lightingSequence.Kill();
        lightingSequence = null;
        lightSprite.enabled = false;
    }
}
