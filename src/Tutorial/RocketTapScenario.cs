/*
 * The first capsule: the main canvas is blocked but for the things in the field, the capsule
 * progress shows how capsules come, the pointer shows the landed capsule, and the step ends when the
 * player opens a capsule.
 */
using UnityEngine;

public class RocketTapScenario : BaseTutorialScenario
{
    [SerializeField]
    private CapsuleController capsuleController;

    [SerializeField]
    private Transform capsulesParent;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.RocketTap;

    protected override bool CanStart()
    {
        return !IsAnyPopupShowing;
    }

    protected override void StartScenario()
    {
        GuiController.Instance.SetBlockOfMainCanvas(true);

        CapsuleProgress capsuleProgress = GuiController.Instance.MainGameWindow.GetCapsuleProgress;
        capsuleProgress.TurnFullStateOff();
        capsuleProgress.SetTimeVisibility(false);
        capsuleProgress.ShowAnimation();

        capsuleController.CapsuleOpenedEvent += CapsuleOpenedHandler;
    }

    protected override void UpdateScenario()
    {
        Capsule capsule = FindLandedCapsule(capsulesParent);
        PointAt(capsule != null ? capsule.transform : null);
    }

    private void CapsuleOpenedHandler(Capsule capsule)
    {
        capsuleController.CapsuleOpenedEvent -= CapsuleOpenedHandler;
        GuiController.Instance.MainGameWindow.GetCapsuleProgress.SetTimeVisibility(true);
        GuiController.Instance.SetBlockOfMainCanvas(false);
        Finish();
    }
}
