/*
 * On each physics step, casts a circle on the rooms layers and logs a message when anything is
 * hit.
 */
using UnityEngine;

public class RoomChecker : MonoBehaviour {

	public LayerMask rooms;
	public float circleSize = 5f;

	void FixedUpdate () {
		RaycastHit2D[] wallArray = Physics2D.CircleCastAll (transform.position, circleSize, new Vector2 (0, 0), 5f, rooms);
		if (wallArray.Length > 0) {
			Debug.Log ("FOUND ROOMS");
		}
	}
}
