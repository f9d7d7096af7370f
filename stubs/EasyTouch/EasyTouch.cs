// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch events that the scripts listen to and
// the gesture that they read. The host raises the events; a gesture keeps the object picked when
// the finger went down.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 position;
        public GameObject pickedObject;

        /// <summary>The touch's place in the world, z units in front of the main camera.</summary>
        public Vector3 GetTouchToWorldPoint(float z)
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
        }
    }

    public static class EasyTouch
    {
        public delegate void TouchHandler(Gesture gesture);

        public static event TouchHandler On_TouchStart;
        public static event TouchHandler On_TouchDown;
        public static event TouchHandler On_TouchUp;
        public static event TouchHandler On_Cancel;

        public static void RaiseTouchStart(Gesture gesture) { On_TouchStart?.Invoke(gesture); }
        public static void RaiseTouchDown(Gesture gesture) { On_TouchDown?.Invoke(gesture); }
        public static void RaiseTouchUp(Gesture gesture) { On_TouchUp?.Invoke(gesture); }
        public static void RaiseCancel(Gesture gesture) { On_Cancel?.Invoke(gesture); }
    }
}
