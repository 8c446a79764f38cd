using UnityEngine;

public class SM_GameManager : MonoBehaviour
{
    public void CheckHighScore() { }
}
