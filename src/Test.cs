using System.Runtime.CompilerServices;
using System.Net.Sockets;
using UnityEngine;
/// <summary>
/// Start only constructs a Liar(7, 3). Update does nothing.
/// </summary>
public class Test:MonoBehaviour{
    private void Start()
    {
        Liar a = new Liar(7,3);
    }
    private void Update()
    {

    }
}
