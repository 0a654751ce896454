/*
 * At scene start, constructs a Liar with arguments 7 and 3 and discards it.
 */
using UnityEngine;
public class Test:MonoBehaviour{
    private void Start()
    {
        new Liar(7,3);
    }
    private void Update()
    {

    }
}
