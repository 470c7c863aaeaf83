/*
 * When a Ball-tagged object hits this collider, it deals a tenth of the ball's Number as damage,
 * triggers a vertical screen shake, and spawns CollisionEffect under the Creater canvas at the
 * first contact point.
 */
using UnityEngine;

public class LandShock : MonoBehaviour
{
    public GameObject CollisionEffect;

    Transform canvasTransform;
    void Start()
    {
        canvasTransform = SingleMono<Creater>.Instance.canvas.transform;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.gameObject.tag)
        {
            case "Ball":
                var ball = collision.gameObject.GetComponent<Ball>();
                // Truncates toward zero: Number 25 deals 2 damage, and any Number below 10 gives
                // 0, so Damage is not called.
                int t = (int)(ball.Number * 0.1f);
                if (t > 0)
                {
                    ball.Damage(t);
                }

                SingleMono<Effect.ShockManager>.Instance.Excute(true);

                GameObject g = Instantiate(CollisionEffect);
                g.transform.SetParent(canvasTransform);
                g.transform.position = collision.contacts[0].point;
                g.gameObject.SetActive(true);
                break;

            default:
                break;
        }
    }
}
