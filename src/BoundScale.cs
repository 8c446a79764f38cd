/*
 * Turns this object into a thin 0.2-unit bar along one edge of the main orthographic camera's view
 * on Awake, with whichBound picking the edge. Any 2D collision with the bar calls ReverseDirection
 * on target.
 */
using UnityEngine;

public class BoundScale : MonoBehaviour
{
	public BoundPlace whichBound;
	public TargetController target;


	public enum BoundPlace {North, South, East, West};

	void Awake ()
	{
		scale ();
	}

	void scale ()
	{
		transform.localScale = new Vector3 (1, 1, 1);

		// orthographicSize is half the view height, e.g. 5 gives 10 units.
		float screenHeightInUnits = Camera.main.orthographicSize * 2;

		//ratio of the unit system/resolution system
		float unitSystemRatio = screenHeightInUnits / Screen.height;

		//screen width in the unit system
		float unitScreenWidthRatio = unitSystemRatio * Screen.width;

		Vector3 newScale = transform.localScale;

		switch (whichBound) {
		
		case BoundPlace.North:
			transform.position = new Vector3 (0, screenHeightInUnits * 0.5f, 0);
			newScale.x = unitScreenWidthRatio;
			newScale.y = 0.2f;
			break;
		case BoundPlace.South:
			newScale.x = unitScreenWidthRatio;
			newScale.y = 0.2f;
			transform.position = new Vector3 (0, -0.5f * screenHeightInUnits, 0);
			break;
		case BoundPlace.East:
				newScale.y = screenHeightInUnits;
				newScale.x = 0.2f;
			// E.g. a 10-unit-high view on a 1920x1080 screen is about 17.78 units wide, so this
			// bar sits at x≈8.89 with scale (0.2, 10, 1). The positions match the view edges only
			// with the camera centred on the world origin.
			transform.position = new Vector3 (unitScreenWidthRatio * 0.5f, 0, 0);
			break;

		case BoundPlace.West:
				newScale.x = 0.2f;
				newScale.y = screenHeightInUnits;
			transform.position = new Vector3 (-0.5f * unitScreenWidthRatio, 0, 0);
			break;
		}

		transform.localScale = newScale;
	}
	
	void OnCollisionEnter2D(Collision2D other){
		target.ReverseDirection();
	}
}
