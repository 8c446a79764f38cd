using UnityEngine;

public class TargetController : MonoBehaviour
{
    public void ReverseDirection() { }
    public void SetNewAction() { }
}
