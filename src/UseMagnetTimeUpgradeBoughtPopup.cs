/*
 * Fills the congratulation text from a translated template whose only argument is the current
 * UseMagnetTime improvement level, read when the popup initialises.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class UseMagnetTimeUpgradeBoughtPopup : FallAnimationPopup
{
    [SerializeField] private Text congratulationText;
    
    protected override void Init()
    {
        base.Init();

        int curLevel = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime)
            .Level;
        congratulationText.text = string.Format(Localizator.Translate("ufolvlcongrats", SystemLanguage.Unknown),
            curLevel);
    }
}
