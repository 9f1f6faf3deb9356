// What the game's scenes and prefabs share, as a Unity scene file would hold it: the screen-space
// canvas (screen pixels, 1080x1920), stretched panels and buttons bound to the game's methods.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class Ui
    {
        /// <summary>A screen-space canvas covering the screen, with its raycaster.</summary>
        public static GameObject Canvas(string name)
        {
            var go = new GameObject(name, typeof(Canvas), typeof(CanvasGroup), typeof(GraphicRaycaster));
            var rect = (RectTransform)go.transform;
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            return go;
        }

        /// <summary>A child stretched over its parent, carrying the given components.</summary>
        public static GameObject Panel(GameObject parent, string name, params Type[] components)
        {
            GameObject go = SceneKit.Child(parent, name, components);
            ((RectTransform)go.transform).Stretch();
            return go;
        }

        /// <summary>A button (with its picture and label) whose press calls the given method.</summary>
        public static Button Button(GameObject parent, string name, UnityEngine.Events.UnityAction onClick)
        {
            GameObject go = SceneKit.Child(parent, name, typeof(Image), typeof(Button));
            SceneKit.Child(go, "Text", typeof(Text));
            var button = go.GetComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }
    }
}
