/*
 * Measures one unit of length as the horizontal distance to One, for use by other scripts.
 */
using UnityEngine;

public class SizeHelper : SingleMono<SizeHelper>
{
    public Transform One;
    public static float OneLength;
    void Start()
    {
        OneLength = Mathf.Abs(transform.position.x - One.position.x);
    }
    void Update()
    {

    }
}
