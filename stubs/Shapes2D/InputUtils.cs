// Stand-in for the missing part of the Shapes2D package (InputUtils): the pointer as the mouse
// gives it (a tap comes in as the left button), and its place in the world through Camera.main.
using UnityEngine;

namespace Shapes2D
{
    public static class InputUtils
    {
        public static bool MouseDownOrTap()
        {
            return Input.GetMouseButtonDown(0);
        }

        public static Vector2 MouseOrTapPosition()
        {
            return Input.mousePosition;
        }

        /// <summary>
        /// The world point under a screen point, on the z = 0 plane.
        /// </summary>
        public static Vector2 InputToWorldPosition(Vector2 screenPos)
        {
            Camera cam = Camera.main;
            return cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, -cam.transform.position.z));
        }
    }
}
