using UnityEngine;

public class LabyrinthSaveDungeon : MonoBehaviour
{
    public Room[,] LoadLabyrinth() { return null; }
    public void SaveLabyrinth(Room[,] labyrinth, int x, int y, Vector3 eggPosition) { }
}
