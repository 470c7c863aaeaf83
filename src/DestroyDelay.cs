/*
 * Resets scale, then a coroutine Start destroys the object after Delay seconds.
 */
using UnityEngine;
using System.Collections;

public class DestroyDelay : MonoBehaviour {
	public float Delay=1;


	// Use this for initialization
	IEnumerator Start () {
		transform.localScale=Vector3.one;
		yield return new WaitForSeconds(Delay);
		Destroy(this.gameObject);
	}

	void Update () {
	
	}
}
