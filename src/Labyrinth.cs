using UnityEngine;

public class Labyrinth : MonoBehaviour
{
    public Vector2 endPosition;
    public Room currentRoom;

    public void Back() { }
}
