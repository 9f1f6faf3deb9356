// Scene "Loading", built in code as the Unity scene file would hold it: the loading screen that
// counts up to the Game scene, with its percentage text, image and loader icon.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class LoadingScene
    {
        public static void Build()
        {
            GameObject canvas = Ui.Canvas("Canvas");
            Ui.Panel(canvas, "Background", typeof(Image));
            var loading = Ui.Panel(canvas, "SceneLoading", typeof(SceneLoading)).GetComponent<SceneLoading>();
            loading.scene = "Game";
            loading.FakeTimeLoad = 2f;
            loading.loadingText = SceneKit.Child(loading.gameObject, "LoadingText", typeof(Text)).GetComponent<Text>();
            loading.loadingImage = SceneKit.Child(loading.gameObject, "LoadingImage", typeof(Image)).GetComponent<Image>();
            SceneKit.Child(canvas, "LoaderIcon", typeof(LoaderIcon)).GetComponent<LoaderIcon>().Images = new Image[3];
        }
    }
}
