/*
 * Base for menu screens: holds buttons and sound clips, fills button labels and audio from an XML
 * resource in the current ScreenManager language, and turns button positions into stereo pan
 * values from -1 to 1. Subclasses call InitializeScreen with their effect clip count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;

public abstract class IScreen : MonoBehaviour
{
	public AudioClip[] SFX;
	public GameObject[] buttons;
    protected int currentButtonIndex = 0;

	public string XML;
	protected XmlDocument menuXml;

	public bool globalOverlayBackEnabled = false;
	public bool globalOverlaySettingsEnabled = false;
	public bool globalOverlayInfoEnabled = false;
	public string globalOverlayInfoItem;

    protected AudioClip onTransitionToAudio;

	public abstract void ReadName();

    public abstract void OnTransitionTo();

	protected void InitializeScreen(int countSFX)
	{
		SFX = new AudioClip[countSFX];
		if (XML != string.Empty)
		{
			menuXml = new XmlDocument();
			TextAsset A = (TextAsset)Resources.Load("Data/" + XML);
			menuXml.LoadXml(A.text);

			XmlNodeList list = menuXml.GetElementsByTagName("Misc");
			// Each Misc node's first child names the transition clip per language; its next
			// sibling lists effect clips in order, and more than countSFX throws.
			foreach(XmlNode node in list)
			{
				XmlNode child = node.FirstChild;
				foreach (XmlNode n in child)
				{
                    if (n.Name == ScreenManager.Language())
                    {
                        onTransitionToAudio = (AudioClip)Resources.Load("Audio/Menus/" + n.InnerXml);
                        break;
                    }
				}

				XmlNode childSib = child.NextSibling;
				int index = 0;
				foreach (XmlNode soundNode in childSib)
				{
					SFX[index++] = (AudioClip)Resources.Load("Audio/Menus/" + soundNode.InnerXml);
				}
			}

			list = menuXml.GetElementsByTagName("Element");
			// counter pairs the nth Element with buttons[n], so XML order must match button order,
			// with no extra Elements.
			int counter = 0;
			foreach (XmlNode node in list)
			{
				XmlNode child = node.FirstChild;
				XmlNodeList nameChildren = child.ChildNodes;
				foreach (XmlNode n in nameChildren)
				{
                    if (n.Name == ScreenManager.Language())
                    {
                        if (buttons[counter].GetComponent<Element>() != null)
                        {
                            buttons[counter].GetComponent<Button>().GetComponentInChildren<Text>().text = n.InnerXml;
                        }
						break;
                    }
				}

				XmlNode childSib = child.NextSibling;
				List<string> files = new List<string>();
				// Only file names for the current language are kept, in document order.
				foreach (XmlNode sounds in childSib)
				{
					XmlNodeList soundNodes = sounds.ChildNodes;
					foreach(XmlNode n in soundNodes)
					{
                        if (n.Name == ScreenManager.Language())
                        {
                            files.Add(n.InnerXml);
                        }
					}
				}
				if (buttons[counter].GetComponent<Element>() != null)
					buttons[counter].GetComponent<Element>().InitializeAudio(files.ToArray());
				counter++;
			}
		}
	}

    /// <summary>
    /// With total 4, index 0 gives -1 and index 2 gives 0.
    /// </summary>
    protected float Pan(int index, int total)
    {
        return (index * 2f / (total)) - 1f;
    }

    public int GetButtonIndex()
    {
        return currentButtonIndex;
    }

    public float CurrentPan()
    {
        // Dividing by Length - 1 lets the last button reach 1: three buttons give -1, 0, 1.
        return buttons.Length > 1 ? (currentButtonIndex * 2f / (buttons.Length-1)) - 1f : 0f;
    }
}
