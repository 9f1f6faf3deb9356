/*
 * On Init, initialises every StoreElem under the popup, inactive ones included, and passes both
 * configured sounds to the shared StoreController.
 */
using EventFunctions;
using UnityEngine;
using UnityEngine.UI;

public class StoreDiamondPopup : FallAnimationPopup
{
    [Header("Settings of popup window")] 
    [Header("Звуки")]
    [SerializeField] private SoundName fineBuySound;
    [SerializeField] private SoundName badBuySound;
    

    protected override void Init()
    {
        base.Init();
        StoreElem[] piggyBanks = GetComponentsInChildren<StoreElem>(true);
        foreach (var piggy in piggyBanks)
        {
            piggy.Init();
        }

        StoreController.Instance.SetSounds(fineBuySound, badBuySound);

    }
    
}
