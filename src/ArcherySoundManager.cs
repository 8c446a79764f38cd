using UnityEngine;
using System.Xml;
using System.IO;






/// <summary>
/// Holds every clip the archery game plays. ImportAudioFile can replace most single clips at run
/// time from an XML file. The clip arrays below are only ever filled in the Inspector.
/// </summary>
public class ArcherySoundManager : MonoBehaviour {

    public AudioClip location_sound_loop_inverted_sin;
    public AudioClip TrumpetCharge;

    public AudioClip bow_draw_01;
    public AudioClip bow_draw_02;
    public AudioClip bow_draw_03;
    public AudioClip bow_draw_04;
    
    public AudioClip bow_release_01;
    public AudioClip bow_release_02;
    public AudioClip bow_release_03;
    public AudioClip bow_release_04;
    public AudioClip bow_release_05;

    public AudioClip bow_cancel_01;
    public AudioClip bow_cancel_02;
    public AudioClip bow_cancel_03;
    public AudioClip bow_cancel_04;



    /// <summary>
    /// ImportAudioFile never touches these arrays, so whatever the Inspector holds here stays in
    /// use.
    /// </summary>
    public AudioClip[] missEggs;
    public AudioClip[] miss;
    public AudioClip[] hits;
    public AudioClip[] cheerEggs;
    public AudioClip[] boo;


    // user prompts
    public AudioClip Archery_1_Welcome;
    
    public AudioClip Archery_1_Instruction_alternative_1;
    public AudioClip Archery_1_Instruction_alternative_1_pc;
    public AudioClip Archery_1_Instructions_Draw_Bow_1;
    public AudioClip Archery_1_Instructions_Draw_Bow_1_pc;
    public AudioClip Archery_1_Instructions_Draw_Bow_2;
    public AudioClip Archery_1_Instructions_Targeting;
    public AudioClip Archery_Instructions_Shoot_Arrow;
    public AudioClip Archery_Instructions_Shoot_Arrow_pc;
    public AudioClip Archery_Instructions_Shots_Per_Round;
    public AudioClip Archery_Round;
    public AudioClip Archery_Final_Round;
    public AudioClip Archery_You_Need_1;
    public AudioClip Archery_You_Need_2;
    public AudioClip Archery_Draw_your_bows;
    public AudioClip Archery_You_Got;
    public AudioClip Archery_Game_Over;
    public AudioClip Archery_2_Shots_Left;
    public AudioClip Archery_1_Shot_Left;
    public AudioClip Archery_Miss_1;
    public AudioClip Archery_Miss_2;
    public AudioClip Archery_Miss_3;
    public AudioClip Archery_Special_Number_10_random_1;
    public AudioClip Archery_Special_Number_10_random_2;
    public AudioClip Archery_Special_Number_10_random_3;
    public AudioClip Archery_Special_Number_10_random_4;
    public AudioClip Archery_Round_end_random_comment_1;
    public AudioClip Archery_Round_end_random_comment_2;
    public AudioClip Archery_Round_end_random_comment_3;
    public AudioClip Archery_Round_end_random_comment_4;
    public AudioClip Archery_Round_end_random_comment_5;
    public AudioClip Archery_Round_end_random_comment_6;
    public AudioClip Archery_Round_3_achievement_comment;
    public AudioClip Archery_Round_6_achievement_comment;
    public AudioClip Archery_Round_9_achievement_comment;
    public AudioClip Archery_Final_Win;
    public AudioClip Archery_Prepare_for_round;
    public AudioClip Archery_Points;
    public AudioClip Archery_no_action_random_1;
    public AudioClip Archery_no_action_random_2;
    public AudioClip Archery_no_action_random_3;
    public AudioClip General_Games_Your_Final_Score;
    public AudioClip General_Games_New_Highscore;
    public AudioClip Highscores_Congratulations_New_Highscore;
    public AudioClip Highscores_Double_Tap_Repeat;
    public AudioClip Highscores_Double_Tap_Repeat_PC;
    public AudioClip Highscores_The_highiest;
    public AudioClip NoHighscoreSavedForThisGame;
    public AudioClip Archery_Point;
    public AudioClip skipSound;
    public AudioClip Archery_3_Shots_Left;

    /// <summary>
    /// Name of a TextAsset under a Resources/Data folder, given without extension. For example,
    /// "ArcherySounds" loads Resources/Data/ArcherySounds.
    /// </summary>
    public string XML;

    /// <summary>
    /// Reassigns clip fields from an XML file. Each element name must equal a field name,
    /// case-sensitively, and its text is a clip path under a Resources/Audio folder. For example,
    /// &lt;Archery_Round&gt;rounds/round_en&lt;/Archery_Round&gt; sets Archery_Round to
    /// Resources.Load("Audio/rounds/round_en"). Fields with no element in the file keep their
    /// Inspector value. If a name occurs twice, the later element wins.
    /// </summary>
    public void ImportAudioFile()
    {
        // An empty name leaves every field as set in the Inspector.
        if (XML != string.Empty)
        {
            // Resources.Load returns null when no asset exists at the path, so a wrong name throws
            // NullReferenceException on .text below instead of being skipped. An asset of another
            // type makes the cast throw InvalidCastException.
            TextAsset _XmlDataFile = (TextAsset)Resources.Load("Data/" + XML);
            // Malformed XML throws XmlException partway through the loop. Elements read before
            // that point have already been assigned, so the fields can end up half from the file
            // and half from the Inspector.
            XmlReader reader = XmlReader.Create(new StringReader(_XmlDataFile.text));
            // Every branch below advances the reader exactly once per pass, either through
            // ReadInnerXml or through Read. A branch that did neither would loop forever on the
            // same node.
            while (!reader.EOF)
            {
               
                // only element nodes name a sound; ReadInnerXml moves on to the next node itself, so only the others read on
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Name is the qualified name, so a prefixed element such as a:Archery_Round
                    // matches no case and falls to default.
                    switch (reader.Name)
                    {
                        case "Archery_1_Welcome":
                            // ReadInnerXml returns the element's raw content, so the path must be
                            // the only content. Surrounding whitespace or child markup becomes
                            // part of the path. A path with no asset behind it makes
                            // Resources.Load return null, which clears the field instead of
                            // keeping the Inspector clip.
                            Archery_1_Welcome = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                       
                        case "Archery_1_Instruction_alternative_1":
                            Archery_1_Instruction_alternative_1 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_1_Instruction_alternative_1_pc":
                            Archery_1_Instruction_alternative_1_pc = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_1_Instructions_Draw_Bow_1":
                            Archery_1_Instructions_Draw_Bow_1 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_1_Instructions_Draw_Bow_1_pc":
                            Archery_1_Instructions_Draw_Bow_1_pc = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_1_Instructions_Draw_Bow_2":
                            Archery_1_Instructions_Draw_Bow_2 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_1_Instructions_Targeting":
                            Archery_1_Instructions_Targeting = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Instructions_Shoot_Arrow":
                            Archery_Instructions_Shoot_Arrow = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Instructions_Shoot_Arrow_pc":
                            Archery_Instructions_Shoot_Arrow_pc = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Instructions_Shots_Per_Round":
                            Archery_Instructions_Shots_Per_Round = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round":
                            Archery_Round = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Final_Round":
                            Archery_Final_Round = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_You_Need_1":
                            Archery_You_Need_1 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_You_Need_2":
                            Archery_You_Need_2 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Draw_your_bows":
                            Archery_Draw_your_bows = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_You_Got":
                            Archery_You_Got = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Game_Over":
                            Archery_Game_Over = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_2_Shots_Left":
                            Archery_2_Shots_Left = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_1_Shot_Left":
                            Archery_1_Shot_Left = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Miss_1":
                            Archery_Miss_1 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Miss_2":
                            Archery_Miss_2 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Miss_3":
                            Archery_Miss_3 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Special_Number_10_random_1":
                            Archery_Special_Number_10_random_1 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Special_Number_10_random_2":
                            Archery_Special_Number_10_random_2 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Special_Number_10_random_3":
                            Archery_Special_Number_10_random_3 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Special_Number_10_random_4":
                            Archery_Special_Number_10_random_4 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round_end_random_comment_1":
                            Archery_Round_end_random_comment_1 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round_end_random_comment_2":
                            Archery_Round_end_random_comment_2 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round_end_random_comment_3":
                            Archery_Round_end_random_comment_3 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round_end_random_comment_4":
                            Archery_Round_end_random_comment_4 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round_end_random_comment_5":
                            Archery_Round_end_random_comment_5 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round_end_random_comment_6":
                            Archery_Round_end_random_comment_6 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round_3_achievement_comment":
                            Archery_Round_3_achievement_comment = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round_6_achievement_comment":
                            Archery_Round_6_achievement_comment = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Round_9_achievement_comment":
                            Archery_Round_9_achievement_comment = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Final_Win":
                            Archery_Final_Win = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Prepare_for_round":
                            Archery_Prepare_for_round = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Points":
                            Archery_Points = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_no_action_random_1":
                            Archery_no_action_random_1 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_no_action_random_2":
                            Archery_no_action_random_2 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_no_action_random_3":
                            Archery_no_action_random_3 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "General_Games_Your_Final_Score":
                            General_Games_Your_Final_Score = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "General_Games_New_Highscore":
                            General_Games_New_Highscore = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Highscores_Congratulations_New_Highscore":
                            Highscores_Congratulations_New_Highscore = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Highscores_Double_Tap_Repeat":
                            Highscores_Double_Tap_Repeat = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Highscores_Double_Tap_Repeat_PC":
                            Highscores_Double_Tap_Repeat_PC = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Highscores_The_highiest":
                            Highscores_The_highiest = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "NoHighscoreSavedForThisGame":
                            NoHighscoreSavedForThisGame = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "location_sound_loop_inverted_sin":
                            location_sound_loop_inverted_sin = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "TrumpetCharge":
                            TrumpetCharge = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_draw_01":
                            bow_draw_01 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_draw_02":
                            bow_draw_02 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_draw_03":
                            bow_draw_03 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_draw_04":
                            bow_draw_04 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_release_01":
                            bow_release_01 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_release_02":
                            bow_release_02 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_release_03":
                            bow_release_03 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_release_04":
                            bow_release_04 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_release_05":
                            bow_release_05 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_Point":
                            Archery_Point = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "skipSound":
                            skipSound = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "Archery_3_Shots_Left":
                            Archery_3_Shots_Left = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_cancel_01":
                            bow_cancel_01 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_cancel_02":
                            bow_cancel_02 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_cancel_03":
                            bow_cancel_03 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        case "bow_cancel_04":
                            bow_cancel_04 = (AudioClip)Resources.Load("Audio/" + reader.ReadInnerXml());
                            break;
                        // Unmatched elements, including the root, land here. A misspelt element
                        // name is therefore ignored without any error, and the field keeps its
                        // previous clip.
                        default:
                            // Read on an element moves into its children rather than past them.
                            // This is how the clip elements inside the root are reached, and it
                            // means matching elements are found at any depth.
                            reader.Read();
                            break;
                    }
                }
                else
                    reader.Read();
            

            }
        }
    }
}
