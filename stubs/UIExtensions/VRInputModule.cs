// Stand-in for UI Extensions' VRInputModule (UnityEngine.UI.Extensions), plain: the static members VRCursor
// (src/UnityEngine/UI/Extensions) calls. It keeps the cursor position it is given; entering and leaving an
// object keep nothing, as nothing here asks what the cursor is over; a submit presses that object's Button.
namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : MonoBehaviour
    {
        public static Vector3 cursorPosition;

        public static void PointerEnter(GameObject obj)
        {
        }

        public static void PointerExit(GameObject obj)
        {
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
