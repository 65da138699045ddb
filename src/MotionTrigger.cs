/*
 * Starts an obstacle's motion when its child collider tagged "Trig" enters this trigger, reading
 * the Obstacle from that child's parent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MotionTrigger : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject == null) {
			return;
		}

		if (other.gameObject.CompareTag ("Trig")) {
			other.transform.parent.gameObject.GetComponent<Obstacle> ().TriggerMotion ();
		}
	}
}
