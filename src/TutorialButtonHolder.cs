using UnityEngine;

public class TutorialButtonHolder : MonoBehaviour
{
    public void Swipe(int direction) { }
    public void SetRed(int direction) { }
    public int CheckSwipe() { return -1; }
}
