/*
 * Calls SetNewAction on target whenever any 2D collider enters this trigger.
 */
using UnityEngine;

public class FinalPoint : MonoBehaviour {

	public TargetController target;

	void OnTriggerEnter2D(Collider2D other)
	{
		target.SetNewAction ();
	}
}
