using UnityEngine;

public class LabyrinthPaintScript : MonoBehaviour
{
    public void paintLabyrinth(Room[,] labyrinth) { }
    public void paintRoomYellow(int x, int y) { }
    public void paintRoomRed(int x, int y) { }
    public void paintRoomRed(Room room) { }
}
