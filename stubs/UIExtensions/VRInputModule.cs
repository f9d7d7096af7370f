// Stand-in for the UI Extensions' VR input module: it keeps the cursor's position and the object
// under it, and a submit presses that object's Button.
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    public static class VRInputModule
    {
        public static Vector3 cursorPosition;
        public static GameObject hovered;

        public static void PointerEnter(GameObject obj) { hovered = obj; }

        public static void PointerExit(GameObject obj)
        {
            if (hovered == obj) hovered = null;
        }

        public static void PointerSubmit(GameObject obj)
        {
            var button = obj.GetComponent<Button>();
            if (button != null && button.interactable) button.onClick.Invoke();
        }
    }
}
