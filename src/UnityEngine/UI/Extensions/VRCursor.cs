/*
 * Moves this object to follow the mouse, scaled by xSens and ySens, and passes its position and
 * every trigger enter or exit to VRInputModule; a left click submits on the collider entered most
 * recently.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor : MonoBehaviour
    {
        public float xSens;
        public float ySens;
        Collider currentCollider;

        // Update is called once per frame
        void Update()
        {
            Vector3 v3NewPos;
            v3NewPos.x = (Input.mousePosition.x) * xSens;
            // Y is shifted down one unit after scaling; for example, mouse y 100 with ySens 0.01
            // gives 100 * 0.01 - 1 = 0.
            v3NewPos.y = (Input.mousePosition.y) * ySens - 1;
            v3NewPos.z = gameObject.transform.position.z;

            gameObject.transform.position = v3NewPos;
            VRInputModule.cursorPosition = gameObject.transform.position;

            if (Input.GetMouseButtonDown(0))
            {
                if (currentCollider)
                {
                    VRInputModule.PointerSubmit(currentCollider.gameObject);
                }
            }

        }

        void OnTriggerEnter(Collider other)
        {
            VRInputModule.PointerEnter(other.gameObject);
            currentCollider = other;
        }

        void OnTriggerExit(Collider other)
        {
            VRInputModule.PointerExit(other.gameObject);
            // Any exit clears the stored collider, even if another collider still overlaps, so a
            // click then submits nothing.
            currentCollider = null;
        }
    }
}
