/*
 * Plays up to two spoken menu clips when the screen is shown and sets up the global overlay
 * buttons for it. Awake loads the clips from the screen's XML data, taking the child named after
 * the current language under each AudioClip element. OnTransitionTo queues those clips and enables
 * or disables the back, info and settings overlay elements according to inherited flags.
 */
using System.Xml;
using System;
using Stores;
using UnityEngine;
using UnityEngine.UI;

public class WinningsTableScreen : IScreen
{

    void Awake()
    {
        // The index i is shared across all AudioClip elements, so the XML must yield at most two
        // language matches.
        SFX = new AudioClip[2];

        if (XML != String.Empty)
        {
            menuXml = new XmlDocument();
            TextAsset menuText = (TextAsset)
            Resources.Load("Data/" + XML);
            menuXml.LoadXml(menuText.text);

            XmlNodeList sound = menuXml.GetElementsByTagName("AudioClip");
            int i = 0;
            foreach (XmlNode node in sound)
            {
                XmlNodeList children = node.ChildNodes;

                foreach (XmlNode child in children)
                {
                    // Language() reads from ScreenManager, whose Awake must already have run; the
                    // clip path is Audio/Menus/ followed by the child's text.
                    if (child.Name == ScreenManager.Language())
                        SFX[i++] = (AudioClip)Resources.Load("Audio/Menus/" + child.InnerXml);
                }
            }
        }

    }

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public override void OnTransitionTo()
    {
        AudioManager.WipeQueue(SOURCE_QUEUE.MENU);
        foreach (AudioClip clip in SFX)
            AudioManager.EnqueueAudioClip(SOURCE_QUEUE.MENU, clip, false);

        // Overlay elements are taken by their order under GlobalOverlay: 0 for back, 1 for info
        // and 3 for settings.
        Element[] overlayElements = GameObject.Find("GlobalOverlay").GetComponentsInChildren<Element>();
        if (globalOverlayBackEnabled)
            overlayElements[0].Enable();
        else
            overlayElements[0].Disable();
        if (globalOverlaySettingsEnabled)
            overlayElements[3].Enable();
        else
            overlayElements[3].Disable();
        if (globalOverlayInfoEnabled)
        {
            overlayElements[1].Enable();
            // The info item name gets the language suffix, such as "_EN" for English.
            if (globalOverlayInfoItem != String.Empty)
                overlayElements[1].itemToExecute = globalOverlayInfoItem + ScreenManager.Suffix();
        }
        else
            overlayElements[1].Disable();
    }

    /// <summary>
    /// Left empty, so this screen does nothing when ScreenManager calls ReadName during loads.
    /// </summary>
    public override void ReadName() {
    }


}
