/*
 * Detects a double click per index: a first OnClick arms a flag and timer, Update ages the timer
 * and disarms it after half a second, and a second click before then reports WrongCorner to the
 * manager.
 */
using UnityEngine;

public class CalibrationWrongCorner : MonoBehaviour {

	public enum CornerType
	{
		LowerLeft = 0,
		LowerRight,
		UpperRight
	}
	public CornerType type;
	public CalibrationManager manager;

	private bool[] hasClicked = new bool[4];
	private float[] clickTimer = new float[4];
	private float doubleClickThreshold = .5f;

	// Update is called once per frame
	void Update () {
	    for(var i = 0; i < hasClicked.Length; i++)
		{
			if(hasClicked[i])
			{
				if(clickTimer[i] > doubleClickThreshold)
				{
					hasClicked[i] = false;
					continue;
				}
				
				clickTimer[i] += Time.deltaTime;
			}
		}
	}

    public void OnClick(int whichType)
	{
		// whichType indexes four-slot arrays, so values outside 0 to 3 throw.
		if(hasClicked[whichType])
			OnDoubleClick(whichType);
		else
		{
			hasClicked[whichType] = true;
			clickTimer[whichType] = 0;
		}
	}

	public virtual void OnDoubleClick(int whichType) {
		manager.WrongCorner(whichType);
		hasClicked[whichType] = false;
	}
}
