/*
 * A tutorial step that teaches a button of the laboratory: it points at the button while the lab is
 * open, else at the lab's own button.
 */
using UnityEngine;

public abstract class LabTutorialScenario : BaseTutorialScenario
{
    [SerializeField]
    private LaboratoryPanel laboratoryPanel;

    [SerializeField]
    private GameObject closeLabBigButton;

    [SerializeField]
    private Transform labButton;

    protected bool CanBuyCatForCoins => laboratoryPanel.CalculateBuiyngAmountPossibility() > 0;

    protected void OpenLab()
    {
        GuiController.Instance.MainGameWindow.LapPanelOpen();
    }

    protected void PointAtLabButton(ButtonInLaboratory button)
    {
        PointAt(closeLabBigButton.activeSelf ? button.transform : labButton);
    }

    protected static void UnlockButton(ButtonInLaboratory button)
    {
        button.gameObject.SetActive(true);
        button.SetActivityOfButton(true);
    }
}
