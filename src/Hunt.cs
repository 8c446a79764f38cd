using UnityEngine;

public class Hunt : MonoBehaviour
{
    public void locationBeepChange(int level) { }
}
