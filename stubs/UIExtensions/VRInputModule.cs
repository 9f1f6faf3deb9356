// Stand-in for UI Extensions' VRInputModule (UnityEngine.UI.Extensions), plain: the static members VRCursor
// (src/UnityEngine/UI/Extensions) calls. It keeps the cursor position and the object the cursor is over;
// a submit presses that object's Button.
namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : MonoBehaviour
    {
        public static Vector3 cursorPosition;

        private static GameObject targetObject;

        public static void PointerEnter(GameObject obj)
        {
            targetObject = obj;
        }

        public static void PointerExit(GameObject obj)
        {
            if (targetObject == obj)
            {
                targetObject = null;
            }
        }

        public static void PointerSubmit(GameObject obj)
        {
            Button button = obj.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.Invoke();
            }
        }
    }
}
