using UnityEngine;

public class HeadShotTarget : MonoBehaviour
{

	public Hunt huntManager;


	/// <summary>
	/// The pointer over this collider switches the hunt beep to 2, and leaving sets it to 1.
	/// </summary>
	void OnMouseEnter(){
		huntManager.locationBeepChange(2);
	}
	
	/// <summary>
	/// Raises the mouse exit event. Resets the hunt beep once the pointer leaves the target.
	/// </summary>
	void OnMouseExit () {
		huntManager.locationBeepChange(1);
	}
	
}
