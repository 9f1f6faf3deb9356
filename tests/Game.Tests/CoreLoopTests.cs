using System.Linq;
using UnityEngine;
using Xunit;

public class CoreLoopTests
{
    [Fact]
    public void CapsulesLandATapMakesACatAndTwoCatsOfALevelMerge() => Fresh.Run(() =>
    {
        Player.StartPlaying(TypeTutorialScenario.RocketTap, TypeTutorialScenario.DragMerge);
        for (int i = 0; i < 2; i++)
        {
            Player.WaitFor(() => Player.FindAll<Capsule>().Any(c => c.GetComponent<BoxCollider2D>().enabled), 12f, "a capsule to land");
            Player.Tap(Player.FindAll<Capsule>().First(c => c.GetComponent<BoxCollider2D>().enabled));
        }
        Cat[] cats = Player.FindAll<Cat>();
        Assert.Equal(2, cats.Length);
        Assert.All(cats, c => Assert.Equal(0, c.GetId));
        Assert.Equal(2, PlayerData.PlayerResourcesData.GetCountCatsById(0));

        Player.Drag(cats[0], cats[1].transform.position);
        Player.WaitFor(() => PlayerData.PlayerResourcesData.GetCountCatsById(1) == 1, 3f, "the merge");
        Assert.Equal(0, PlayerData.PlayerResourcesData.GetCountCatsById(0));
        Player.WaitFor(() => GuiController.Instance.GetActivePopup<NewCatPopup>() != null, 3f, "the NewCat popup");
    });
}
