using UnityEngine;

public class Memory_Box : MonoBehaviour
{
    public MemoryGameManager.Animal animalStored;
    public int col;
    public int row;

    public void OpenBox() { }
    public void CloseBox() { }
    public void Deactivate() { }
}
