/*
 * On Awake, writes one of four menu names into the attached Element's itemToExecute. The choice
 * depends on the global SettingsManager.settings.isPC flag and this component's isDojo flag, and
 * the method then logs its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SamuraiPlayersMenu : MonoBehaviour
{
    Element element;

    public bool isDojo = false;

    void Awake()
    {
        element = GetComponent<Element>();

        if (SettingsManager.settings.isPC && isDojo)
            element.itemToExecute = "SDPlayersMenu_PC";
        else if (!SettingsManager.settings.isPC && isDojo)
            element.itemToExecute = "SDPlayersMenu";
        else if (SettingsManager.settings.isPC && !isDojo)
            element.itemToExecute = "STPlayersMenu_PC";
        else
            element.itemToExecute = "STPlayersMenu";

        Debug.Log(this.gameObject);
    }
}
