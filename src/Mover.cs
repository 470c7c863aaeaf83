/*
 * Moves its object linearly from a to b over During seconds, holding at b afterwards because Lerp
 * clamps.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
    [System.NonSerialized]
    public Vector3 a, b;
    public float During;
    float t;

    private void Update()
    {
        t += Time.deltaTime;
        transform.position = Vector3.Lerp(a, b, t / During);
    }
}
