/*
 * Fills the congratulation text from a translated template, using the current CreatingCapsuleTime
 * level and 10 minus that level. For example, level 4 gives the arguments 4 and 6.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class TimeUpgradeBoughtPopup : FallAnimationPopup
{
    [SerializeField] private Text congratulationText;
    
    protected override void Init()
    {
        base.Init();

        int curLevel = PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.CreatingCapsuleTime)
            .Level;
        congratulationText.text = string.Format(Localizator.Translate("rocketassemblycongrats", SystemLanguage.Unknown),
            curLevel, 10 - curLevel);
    }
}
