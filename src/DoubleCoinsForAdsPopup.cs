/*
 * Falling popup that exposes its ad button and starts or stops the shine on its diamond
 * decorations, passing true, -1 and -1 to each diamond's Init.
 */
using UnityEngine;

public class DoubleCoinsForAdsPopup : FallAnimationPopup 
{
    [SerializeField]
    private GameObject useAdsButton;
    [SerializeField]
    private DiamondShineScript[] diamonds;

    public void StopDiamondShine()
    {
        foreach (var diamond in diamonds)
        {
            diamond.StopShine();
        }
    }

    public void InitDiamondsShine()
    {
        foreach (var diamond in diamonds)
        {
            diamond.Init(true, -1, -1);
        }
    }

    public GameObject GetUseAdsButton()
    {
        return useAdsButton;
    }
}
