/*
 * Gives a settings overlay object a Clicked handler that does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsOverlay : MonoBehaviour
{
    public void Clicked()
    {
    }
}
