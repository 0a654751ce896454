/*
 * Grows a Shape outward each frame while fading its outline alpha from 1 to 0 and thinning it,
 * then removes the object after length seconds.
 */
using UnityEngine;

namespace Shapes2D
{
    public class TapEffect : MonoBehaviour
    {
        public float speed = 1;
        public float length = 1.5f;
        float timer = 0;

        Shape shape;

        void Start()
        {
            shape = GetComponent<Shape>();
        }

        void Update()
        {
            transform.localScale += new Vector3(speed * Time.deltaTime, speed * Time.deltaTime);
            var color = shape.settings.outlineColor;
            color.a = 1 - (timer / length);
            shape.settings.outlineColor = color;
            shape.settings.outlineSize -= Time.deltaTime;

            timer += Time.deltaTime;
            if(timer > length)
            {
                // Deactivating stops further Updates, so Destroy is scheduled only once.
                gameObject.SetActive(false);
                Destroy(gameObject, 1f);
            }
        }
    }
}
