/*
 * Animates a Shape's mouth by swinging its start angle between 0 and degrees at speed degrees per
 * second and mirroring the end angle.
 */
using UnityEngine;
namespace Shapes2D
{
    public class PacMan : MonoBehaviour
    {
        public float degrees = 20;
        public float speed = 45;

        Shape shape;

        bool dir = false;

        private void Awake()
        {
            shape = GetComponent<Shape>();
        }

        private void Update()
        {
            var angleStep = Time.deltaTime * speed * (dir ? 1 : -1);
            shape.settings.startAngle = Mathf.Clamp(shape.settings.startAngle + angleStep, 0, degrees);
            shape.settings.endAngle = 360 - shape.settings.startAngle;

            // Clamp pins the angle exactly at a bound, so these checks flip direction there; with
            // 20 and 45, each swing takes about 0.44 seconds.
            if (shape.settings.startAngle >= degrees || shape.settings.startAngle == 0)
            {
                dir = !dir;
            }
        }
    }
}
