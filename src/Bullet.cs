/*
 * Flies a bullet in a straight line and resolves hits: an edge removes it, a ball takes the
 * player's FireDamage once. The first bullet to start becomes GameManager's hidden template
 * instead.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	public Vector2 speed;
	// Use this for initialization
	void Start () {
		transform.localScale=Vector3.one;
		if(SingleMono<GameManager>.Instance.bullet==null)
		{
		SingleMono<GameManager>.Instance.bullet=this;
		gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	transform.Translate(speed*Time.deltaTime*SizeHelper.OneLength);

	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if(!enabled)return;
		switch (collision.tag)
		{
		case "Edge":
			Destroy(gameObject);
			break;

		case "Ball":
			var b=collision.GetComponent<Ball>();
			if(!b)
				return;
			b.Damage(SingleMono<Player>.Instance.FireDamage);
			// Blocks further triggers until the deferred Destroy completes.
			enabled=false;
			Destroy(gameObject);
			break;
		}
	}
}
