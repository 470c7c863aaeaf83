using UnityEngine;

public class PhysicsAdjust : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Scales gravity by the screen-relative unit length so fall speed matches other scaled
		// motion.
		GetComponent<Rigidbody2D>().gravityScale*=SizeHelper.OneLength;
	}
	

}
