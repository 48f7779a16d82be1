/*
 * Every frame, aims this object at target and sets the spring's Y scale from the pendulum's
 * rotation.
 */
using UnityEngine;

public class rear_suspensionAmmo : MonoBehaviour {

	public Transform target;
	public Transform ammoSpring;
	public Transform pendulumAngle;
	
	// Update is called once per frame
	void Update () {
	
		transform.LookAt (target);
		
		// Uses the quaternion's x component, not an angle. For example, x = 0.05 gives a Y scale
		// of 0.5 - 0.25 = 0.25.
		ammoSpring.localScale = new Vector3 (1, 0.5f - pendulumAngle.localRotation.x*5, 1);
	}
}
