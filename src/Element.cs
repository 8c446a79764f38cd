using UnityEngine;

public class Element : MonoBehaviour
{
    public ELEMENT_TYPE type;
    public string itemToExecute;
    public bool isSelected;

    public ELEMENT_TYPE Type() { return type; }
    public void SetIsRed(bool isRed) { }
    public bool GetIsRed() { return false; }
    public void ForceExecute() { }
    public void PlayAudioClip(int index, bool onlyIfNotPlaying) { }
    public void Enable() { }
    public void Disable() { }
    public void OnTransitionTo(bool isCurrent) { }
    public void InitializeAudio(string[] files) { }
}
