/*
 * Tilts the object while it moves sideways. Every 0.02 s of scaled time it compares its x with the
 * previous sample and rotates to ro when it moved right by more than 0.01, to -ro when it moved
 * left by more than 0.01, and back to zero otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FighterControl : MonoBehaviour
{
    float x;
    public Vector3 ro;
    IEnumerator Start()
    {
        x = transform.position.x;
        while (true)
        {
            var move = transform.position.x - x;
            if (move > 0.01f)
            {
                transform.rotation = Quaternion.Euler(ro);
            }
            else if (move < -0.01f)
            {
                transform.rotation = Quaternion.Euler(-ro);
            }
            else
            {
                transform.rotation = Quaternion.Euler(Vector3.zero);
            }
            x = transform.position.x;
            yield return new WaitForSeconds(.02f);
        }
    }
}
