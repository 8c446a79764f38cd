using UnityEngine;

public class TargetController : MonoBehaviour {

	public float speed = 1f;

	private Vector2 direction;

	void Start(){
		SetNewAction ();
	}

	void Update(){
		transform.position = transform.position + (Vector3)(direction * speed * Time.deltaTime);
	}

	//Turns back, e.g. on hitting a wall
	public void ReverseDirection(){
		direction = -direction;
	}

	//Runs off in a new random direction
	public void SetNewAction(){
		direction = new Vector2 (Random.Range (-1f, 1f), Random.Range (-1f, 1f));
		direction.Normalize ();
	}
}
