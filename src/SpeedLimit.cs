/*
 * Keeps a colliding Ball's speed within optional bounds. Speed is measured as a fraction of screen
 * height. A ball outside a bound keeps its direction, but its speed is set to minSpeed or maxSpeed
 * times SizeHelper.OneLength.
 */
using UnityEngine;

public class SpeedLimit : MonoBehaviour
{
    public bool limitMin;
    public float minSpeed;
    public bool limitMax;
    public float maxSpeed;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.gameObject.tag)
        {
            case "Ball":
                Rigidbody2D rig = collision.gameObject.GetComponent<Rigidbody2D>();
                float speedC = rig.velocity.magnitude / Screen.height; //换算系数
                if (limitMin)
                {
                    rig.velocity = speedC > minSpeed ? rig.velocity : minSpeed * rig.velocity.normalized * SizeHelper.OneLength;
                }
                if (limitMax)
                {
                    rig.velocity = speedC < maxSpeed ? rig.velocity : maxSpeed * rig.velocity.normalized * SizeHelper.OneLength;
                }
                break;
        }
    }
}
