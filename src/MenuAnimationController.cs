using UnityEngine;

public class MenuAnimationController : MonoBehaviour {
    public Animator[] anims;
    public bool isActive;

    /// <summary>
    /// Passing false does nothing, and no trigger is reset here.
    /// </summary>
    public void SetActive(int index, bool newBool) //activating buttons 
    {
		if (newBool) {
			anims [index].SetTrigger ("activate");
		}
    }

    public void SetAllButtons(bool newBool) //buttons in array will be activated regardless of index
        {

        for (int i = 0; i < anims.Length; i++)
        {
            SetActive(i, newBool);
        }
    }
}
