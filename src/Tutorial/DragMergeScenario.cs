/*
 * Two cats of one level: the main canvas is blocked but for the things in the field; the pointer
 * shows a landed capsule while there is one, else drags one cat of a pair onto the other, and the
 * step ends on the first merge. Then the region bar shows.
 */
using System.Linq;
using UnityEngine;

public class DragMergeScenario : BaseTutorialScenario
{
    [SerializeField]
    private Transform capsulesParent;

    [SerializeField]
    private Transform catsParent;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.DragMerge;

    protected override bool CanStart()
    {
        return !IsAnyPopupShowing;
    }

    protected override void StartScenario()
    {
        GuiController.Instance.SetBlockOfMainCanvas(true);
        CatController.CatsMergedEvent += CatsMergedHandler;
    }

    protected override void UpdateScenario()
    {
        Capsule capsule = FindLandedCapsule(capsulesParent);
        if (capsule != null)
        {
            PointAt(capsule.transform);
            return;
        }

        Cat[] pair = catsParent.GetComponentsInChildren<Cat>()
            .Where(x => !x.IsMergingCat)
            .GroupBy(x => x.GetId)
            .Select(x => x.Take(2).ToArray())
            .FirstOrDefault(x => x.Length == 2);

        PointAt(pair != null ? pair[0].transform : null, pair != null ? pair[1].transform : null);
    }

    private void CatsMergedHandler(int countMergedCats)
    {
        CatController.CatsMergedEvent -= CatsMergedHandler;
        // The popup of the new cat may be open already; it frees the main canvas when it closes.
        GuiController.Instance.SetBlockOfMainCanvas(IsAnyPopupShowing);
        GuiController.Instance.MainGameWindow.GetRegionButtonsController().SetButtonsVisibility(true);
        Finish();
    }
}
