/*
 * Spawns a TapEffect at the world position of each mouse press or tap, using InputUtils for input
 * and coordinate conversion.
 */
using UnityEngine;

namespace Shapes2D
{
    public class EffectDemo : MonoBehaviour
    {
        public TapEffect tapEffect;

        void Update()
        {
            if(InputUtils.MouseDownOrTap())
            {
                Vector3 worldPos = InputUtils.InputToWorldPosition(InputUtils.MouseOrTapPosition());
                Instantiate(tapEffect, worldPos, Quaternion.identity);
            }
        }

    }
}
