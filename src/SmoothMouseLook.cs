/*
 * While the right mouse button is held, mouse motion is added to a velocity that decays by 10%
 * each frame. The object yaws around its own up axis and pitches around its right axis by that
 * velocity. Vertical mouse motion is inverted.
 */
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
    Vector3 mouseAccel = Vector3.zero;

    void Update()
    {
        float h = 0;
        float v = 0;
        float s = 1f;

        if (Input.GetMouseButton(1))
        {
            h = s * Input.GetAxis("Mouse X");
            v = s * Input.GetAxis("Mouse Y") * -1;
        }

        mouseAccel += new Vector3(h, v, 0);
        mouseAccel *= .9f;

        Transform t = transform;
        t.RotateAround(t.position, t.up, mouseAccel.x);

        t.RotateAround(t.position, t.right, mouseAccel.y);
    }

    void Start()
    {
    }
}
