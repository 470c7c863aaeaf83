/*
 * Shared effect helpers: one returns a random 2D unit direction, and one destroys a component's
 * GameObject after a delay using a coroutine started on that component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Effect
{
static class Tools
{
    public static Vector3 RandomDir()
    {
        Vector3 p1 = Vector3.right, p2 = Vector3.right;

        // The integer Random.Range excludes the upper bound, so one of the quadrants 1 to 4 is
        // chosen, each with equal chance.
        switch (Random.Range(1, 5))
        {
            case 1:
                p1 = Vector3.right;
                p2 = Vector3.up;
                break;

            case 2:
                p1 = Vector3.up;
                p2 = Vector3.left;
                break;

            case 3:
                p1 = Vector3.left;
                p2 = Vector3.down;
                break;

            case 4:
                p1 = Vector3.down;
                p2 = Vector3.right;
                break;
        }

        // Blends the quadrant's two axis vectors by a uniform factor and normalizes, so angles
        // near the quadrant's diagonal come up up to twice as often as angles near its axes.
        Vector3 dir = Vector3.Lerp(p1, p2, Random.Range(0f, 1f)).normalized;

        return dir;
    }

    public static void DestroyDelayT(MonoBehaviour m, float destroyTime)
    {
        // If m's GameObject is deactivated before the delay ends, the coroutine stops and nothing
        // is destroyed.
        m.StartCoroutine(Wait(destroyTime, m));
    }

    static IEnumerator Wait(float destroyTime, MonoBehaviour m)
    {
        yield return new WaitForSeconds(destroyTime);

        Object.Destroy(m.gameObject);
    }
}
}
