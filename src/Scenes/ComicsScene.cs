// Scene "Comics", built in code as the Unity scene file would hold it: the comics shown on the first
// run, its steps (a picture with a caption each) under the controller that a tap moves on.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class ComicsScene
    {
        public static void Build()
        {
            GameObject canvas = Ui.Canvas("Canvas");
            GameObject comics = Ui.Panel(canvas, "Comics", typeof(Image), typeof(ComicsController));
            for (int i = 0; i < 3; i++)
            {
                GameObject step = Ui.Panel(comics, "Step" + (i + 1), typeof(Image), typeof(ComicsStepController));
                SceneKit.Child(step, "Caption", typeof(Text)).GetComponent<Text>().text = "comics_step_" + (i + 1);
            }
        }
    }
}
