/*
 * Destroys the obstacle owning a child collider tagged "ObsDestroyer" that enters this trigger;
 * obstacles get that tag when their motion is triggered.
 */
using UnityEngine;

public class ObstacleDestroyer : MonoBehaviour {
	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.gameObject == null) {
			return;
		}

		if(collision.gameObject.CompareTag("ObsDestroyer")) {
			DestroyObject(collision.transform.parent.gameObject);
		}
	}
}
