/*
 * A MonoBehaviour whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class Boss3 : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
