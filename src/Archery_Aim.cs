/*
 * Shows or hides a group of UI images every frame, setting each one to white or fully transparent
 * according to a flag that showSprite and hideSprite set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Archery_Aim : MonoBehaviour {

    public Image[] targetParts;
    bool isShowing = false;

    /// <summary>
    /// Alpha zero makes the images invisible without disabling them.
    /// </summary>
    Color hidden = new Color( 0f, 0f, 0f, 0f );

	// Update is called once per frame
	void Update () {
        // check if should show
        if ( isShowing )
        {
            for (int i = 0; i < targetParts.Length; i++)
            {
                targetParts[i].color = Color.white;
            }
        }
        else  // check if should hide
        {
            for (int i = 0; i < targetParts.Length; i++)
            {
                targetParts[i].color = hidden;
            }
        }
	}

    public void showSprite()
    {
        isShowing = true;
    }

    public void hideSprite()
    {
        isShowing = false;
    }

}
