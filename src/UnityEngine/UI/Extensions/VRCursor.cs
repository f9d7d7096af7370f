/*
 * Moves a cursor object to follow the mouse, scaled by per-axis sensitivities, and publishes that
 * position to VRInputModule. Trigger enter and exit events track the collider under the cursor and
 * forward pointer enter and exit to the input module. A left click while a collider is tracked
 * submits it.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor : MonoBehaviour
    {

        public float xSens;
        public float ySens;

        private Collider currentCollider;


        void Update()
        {
            // Y is shifted down one unit after scaling, and z keeps the cursor's current depth.
            Vector3 mousePos = new Vector3(Input.mousePosition.x * xSens, Input.mousePosition.y * ySens - 1, transform.position.z);
            transform.position = mousePos;

            // Make thecursor position available to the  Input module
            VRInputModule.cursorPosition = transform.position;

            if (Input.GetMouseButtonDown(0) && currentCollider)
            {
                VRInputModule.PointerSubmit(currentCollider.gameObject);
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
            currentCollider = null;


        }
    }
}
