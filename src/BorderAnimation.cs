#pragma warning disable 0618

using UnityEngine;

public class BorderAnimation : MonoBehaviour
{
    Animator anim;
    public GameObject parentCanvas;

    public static BorderAnimation _instance;
    // Use this for initialization
    void Awake()
    {
        if (_instance == null)
        {//Check if instance already exists
            // The whole parent canvas, not only this object, survives scene loads.
            DontDestroyOnLoad(parentCanvas);                 //Sets this to not be destroyed when reloading scene
            _instance = this;                        //Set _instance to instance of BorderAnimation object
            anim = GetComponent<Animator>(); //Initialize anim
        }
        else
        {
            Destroy(gameObject);                            //Destroy the game object which this is attached to
        }

    }

    public static void Play(float pan, float pitch)
    {
        float newPos;
        // Pan beyond ±0.9 pins the border to the left or right screen edge; otherwise it follows
        // the mouse x.
        if (pan < -.9f)
        {
            newPos = 0;
        }else if (pan > .9f)
        {
            newPos = Screen.width;
        }
        else
        {
            newPos = Input.mousePosition.x;
        }

        // Shifts pitch so 1 becomes 0: pitch under 1.1 pins to the bottom, over 1.9 to the top,
        // e.g. 1.5 follows the mouse y.
        pitch--;
        float newY;
        if (pitch < .1f)
        {
            newY = 0;
        }else if (pitch > .9f)
        {
            newY = Screen.height;
        }
        else
        {
            newY = Input.mousePosition.y;
        }
        
        _instance.transform.position = new Vector2(newPos, newY);
        _instance.anim.SetTrigger("Play");
    }
}
