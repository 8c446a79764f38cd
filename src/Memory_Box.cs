using UnityEngine;
using UnityEngine.EventSystems;

// One box of a Memory_BoxManager: hovering it knocks, a double tap/click opens it.
public class Memory_Box : MonoBehaviour, IPointerClickHandler
{
    public MemoryGameManager.Animal animalStored;
    public int col;
    public int row;

    private MemoryGameManager manager;
    private Memory_BoxManager boxManager;
    private bool isOpen = false;
    private bool isCleared = false;
    private float lastClickTime = -1f;
    private float doubleClickThreshold = 0.5f;

    void Awake() {
        manager = GameObject.FindWithTag("GameManager").GetComponent<MemoryGameManager>();
        boxManager = transform.parent.GetComponent<Memory_BoxManager>();
    }

    void OnMouseEnter() {
        if (isCleared || PauseManager._instance.isPaused)
            return;
        manager.HoverBox(col, row);
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (isOpen || isCleared || PauseManager._instance.isPaused)
            return;
        if (lastClickTime >= 0 && Time.time - lastClickTime <= doubleClickThreshold) {
            lastClickTime = -1f;
            manager.OpenBox(col, animalStored, System.Array.IndexOf(boxManager.boxes, this), row);
        } else {
            lastClickTime = Time.time;
        }
    }

    public void OpenBox() {
        isOpen = true;
    }

    public void CloseBox() {
        isOpen = false;
    }

    // A cleared pair leaves the grid (the manager has turned its layout off, so the others stay in place).
    public void Deactivate() {
        isOpen = false;
        isCleared = true;
        gameObject.SetActive(false);
    }
}
