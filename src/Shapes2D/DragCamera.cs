/*
 * Pans the main camera by mouse drag and toggles between two orthographic zoom sizes on a double
 * click.
 */
using UnityEngine;
namespace Shapes2D
{
    public class DragCamera : MonoBehaviour
    {
        Vector3 anchor;
        Vector3 origin;

        bool dragging = false;
        bool zoomed = false;
        float lastClick;

        void LateUpdate()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var time = Time.time;
                // A second press within 0.3 seconds of the previous one toggles zoom; that press
                // still starts a drag.
                if (time - lastClick < .3f)
                {
                    zoomed = !zoomed;
                    if (zoomed)
                        Camera.main.orthographicSize = 1;
                    else
                        Camera.main.orthographicSize = 7.35f;
                }
                lastClick = time;
                dragging = true;
                anchor = Input.mousePosition;
                origin = Camera.main.transform.position;
            }

            if (Input.GetMouseButtonUp(0))
            {
                dragging = false;
            }

            if (dragging)
            {
                // Offsets the screen-space drag delta from the screen centre and converts it to
                // world space, then subtracts the camera's own x and y, leaving the drag distance
                // in world units; subtracting that from the start position moves the camera
                // opposite the pointer, so the view follows it.
                var cameraOffset = Camera.main.ScreenToWorldPoint(Input.mousePosition - anchor -
                                     new Vector3 (-Screen.width / 2, -Screen.height / 2,
                                     Camera.main.transform.position.z))- new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);

                Camera.main.transform.position = origin - cameraOffset;
            }
        }

    }
}
