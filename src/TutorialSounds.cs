/*
 * Holds the tutorial's voice clips and fills them from the Tutorial XML data asset. Each element
 * whose name matches a field supplies, as its content, the Resources path of that clip. Fields
 * with a _PC suffix load the same way as their plain counterparts. Fields the XML does not name
 * keep whatever value they already had.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class TutorialSounds : MonoBehaviour
{
    /// <summary>
    /// Name of the data asset, which is loaded from Resources under Data/.
    /// </summary>
    private string XML = "Tutorial";

    /// <summary>
    /// Being public, these can also be set in the inspector; ImportAudioFile overwrites each one
    /// whose element appears in the XML.
    /// </summary>
    public AudioClip Tutorial_Calibration_1a, Tutorial_Calibration_1a_PC;
    public AudioClip Tutorial_Calibration_1b;
    public AudioClip Tutorial_Calibration_2, Tutorial_Calibration_2_PC;

    public AudioClip Tutorial_Introduction;

    public AudioClip Tutorial_Step_1_Selecting_Options;
    public AudioClip Tutorial_Swiping_Instructions, Tutorial_Swiping_Instructions_PC;
    public AudioClip Tutorial_Activating_Instructions_PC, Tutorial_Activating_Instructions;
    public AudioClip Tutorial_Button_Repeat;
    public AudioClip Tutorial_Button_Continue;
    public AudioClip Tutorial_Well_Done;

    public AudioClip Tutorial_Step_2_Going_Back;
    public AudioClip Tutorial_Return_Button_Instructions_a, Tutorial_Return_Button_Instructions_a_PC;
    public AudioClip Tutorial_Return_Button_Instructions_b;
    public AudioClip Tutorial_Well_Done_All_Menu_Buttons, Tutorial_Well_Done_All_Menu_Buttons_PC;

    public AudioClip Tutorial_Step_3_Other_Buttons;
    public AudioClip Tutorial_Other_Buttons_a, Tutorial_Other_Buttons_a_PC;
    public AudioClip Tutorial_Other_Buttons_b, Tutorial_Other_Buttons_b_PC;
    public AudioClip Tutorial_Other_Buttons_c, Tutorial_Other_Buttons_c_PC;

    public AudioClip Tutorial_Corner_hint_UL;
    public AudioClip Tutorial_Corner_hint_UR;
    public AudioClip Tutorial_Corner_hint_LL;
    public AudioClip Tutorial_Corner_hint_LR;

    private static Dictionary <string, int> dj;



    /// <summary>
    /// Walks the XML with a forward-only reader. For a matching element, ReadInnerXml returns the
    /// element's content and moves the reader past its end tag, so the case needs no Read of its
    /// own. The loop then examines the node that follows directly, so adjacent elements are not
    /// skipped. Every other node, including the root, advances by one Read.
    /// </summary>
    public void ImportAudioFile()
    {
        // Resources.Load returns null when no asset exists at the path, so the Data/Tutorial asset
        // must exist before menuText.text is read.
        TextAsset menuText = (TextAsset)
            Resources.Load("Data/" + XML);
        XmlReader reader = XmlReader.Create(new StringReader(menuText.text));

        // Each branch moves the reader forward by at least one node, so the loop reaches EOF.
        while (!reader.EOF)
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                switch (reader.Name)
                {
                    case "Tutorial_Calibration_1a":
                        // The element content is the whole Resources path, with no folder prefix.
                        // Whitespace inside the element becomes part of the path, and a path with
                        // no asset sets the field to null.
                        Tutorial_Calibration_1a = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    // The PC variant loads exactly like the plain clip above it.
                    case "Tutorial_Calibration_1a_PC":
                        Tutorial_Calibration_1a_PC = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Calibration_1b":
                        Tutorial_Calibration_1b = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Calibration_2":
                        Tutorial_Calibration_2 = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Calibration_2_PC":
                        Tutorial_Calibration_2_PC = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    // The introduction and step 1 clips follow the same pattern of element name to
                    // field.
                    case "Tutorial_Introduction":
                        Tutorial_Introduction = (AudioClip)
                            Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Step_1_Selecting_Options":
                        Tutorial_Step_1_Selecting_Options = (AudioClip)
                            Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Swiping_Instructions":
                        Tutorial_Swiping_Instructions = (AudioClip)
                            Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Swiping_Instructions_PC":
                        Tutorial_Swiping_Instructions_PC = (AudioClip)
                            Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Activating_Instructions_PC":
                        Tutorial_Activating_Instructions_PC = (AudioClip)
                            Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Activating_Instructions":
                        Tutorial_Activating_Instructions = (AudioClip)
                            Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Button_Repeat":
                        Tutorial_Button_Repeat = (AudioClip)
                            Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Button_Continue":
                        Tutorial_Button_Continue = (AudioClip)
                            Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Well_Done":
                        Tutorial_Well_Done = (AudioClip)
                            Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    // The step 2 and step 3 clips load the same way.
                    case "Tutorial_Step_2_Going_Back":
                        Tutorial_Step_2_Going_Back = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Return_Button_Instructions_a":
                        Tutorial_Return_Button_Instructions_a = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Return_Button_Instructions_a_PC":
                        Tutorial_Return_Button_Instructions_a_PC = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Return_Button_Instructions_b":
                        Tutorial_Return_Button_Instructions_b = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Well_Done_All_Menu_Buttons":
                        Tutorial_Well_Done_All_Menu_Buttons = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Well_Done_All_Menu_Buttons_PC":
                        Tutorial_Well_Done_All_Menu_Buttons_PC = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Step_3_Other_Buttons":
                        Tutorial_Step_3_Other_Buttons = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Other_Buttons_a":
                        Tutorial_Other_Buttons_a = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Other_Buttons_a_PC":
                        Tutorial_Other_Buttons_a_PC = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Other_Buttons_b":
                        Tutorial_Other_Buttons_b = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Other_Buttons_b_PC":
                        Tutorial_Other_Buttons_b_PC = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());                
                        break;
                    case "Tutorial_Other_Buttons_c":
                        Tutorial_Other_Buttons_c = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Other_Buttons_c_PC":
                        Tutorial_Other_Buttons_c_PC = (AudioClip)
                                Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    // The four corner hints load like the rest.
                    case "Tutorial_Corner_hint_UL":
                        Tutorial_Corner_hint_UL = (AudioClip)
                              Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Corner_hint_UR":
                        Tutorial_Corner_hint_UR = (AudioClip)
                              Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Corner_hint_LL":
                        Tutorial_Corner_hint_LL = (AudioClip)
                              Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    case "Tutorial_Corner_hint_LR":
                        Tutorial_Corner_hint_LR = (AudioClip)
                              Resources.Load(string.Empty + reader.ReadInnerXml());
                        break;
                    default:
                        // For an unrecognized element, Read moves into its content, so matching
                        // elements nested inside it are still found.
                        reader.Read();
                        break;
                }
            }
            else
                reader.Read();
        }
    }


}
