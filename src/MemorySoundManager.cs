/*
 * Holds the voice and effect clips for the memory game and can replace many of them from an XML
 * mapping stored in Resources. ImportAudioFile loads the TextAsset named by XML under Data/ and
 * walks its elements. For each element whose name matches a case, it loads the Resources path
 * given as the element's text and stores the result in the matching field. Fields with no case, or
 * whose element is absent from the XML, keep whatever was assigned before the call, so the import
 * refreshes clips rather than resetting them.
 */
using System.Xml;
using System.IO;
using UnityEngine;

public class MemorySoundManager : MonoBehaviour {

	/// <summary>
	/// Every clip is a public field, so each can be assigned in the Inspector; Memory_Welcome has
	/// no case in ImportAudioFile and is never replaced by it.
	/// </summary>
	public AudioClip Memory_Welcome;
	public AudioClip Memory_Instruction;
	/// <summary>
	/// Each _pc clip sits beside its base clip and has its own XML element, so a mapping can change
	/// one without the other.
	/// </summary>
	public AudioClip Memory_Instruction_pc;
	public AudioClip Memory_Introduction_1_alternative;
	public AudioClip Memory_Introduction_1_alternative_pc;

	public AudioClip Memory_Introduction_1;
	public AudioClip Memory_Introduction_1_pc;
	public AudioClip Memory_Introduction_2;
	public AudioClip Memory_Introduction_2_pc;
	public AudioClip Memory_Introduction_3;
	public AudioClip Memory_Start_New_level;

	/// <summary>
	/// The suffix number is part of both the field name and the element name; six counts, from 6 to
	/// 24, each have their own clip.
	/// </summary>
	public AudioClip Memory_Box_Ammount_6;
	public AudioClip Memory_Box_Ammount_8;
	public AudioClip Memory_Box_Ammount_12;
	public AudioClip Memory_Box_Ammount_16;
	public AudioClip Memory_Box_Ammount_20;
	public AudioClip Memory_Box_Ammount_24;

	public AudioClip Memory_Finish_Game_1;
	public AudioClip Memory_Finish_Game_2;
	public AudioClip Memory_Finish_Game_3;
	public AudioClip Memory_Finish_Game_4;
	public AudioClip Memory_Tries;
	public AudioClip Memory_Finish_Level;
	public AudioClip Memory_Finish_all;
	public AudioClip Memory_and;
	public AudioClip Memory_Boxes;
	public AudioClip Memory_New_Highscore;

	public AudioClip Memory_Easter_Egg_1;
	public AudioClip Memory_Easter_Egg_2;
	public AudioClip Memory_Easter_Egg_3;

	public AudioClip Highscores_Double_Tap_Repeat;
	public AudioClip Highscores_Double_Tap_Repeat_PC;
	public AudioClip Highscores_The_highiest;
	public AudioClip NoHighscoreSavedForThisGame;
	public AudioClip General_Games_Minutes;
	public AudioClip General_Games_Minute;
	public AudioClip General_Games_Second;
	public AudioClip General_Games_Seconds;

	/// <summary>
	/// points, point, skipSound and the repeatDoubleTap clips have no case below, so
	/// ImportAudioFile never changes them.
	/// </summary>
	public AudioClip points;
	public AudioClip point;

	public AudioClip cat_meow_09;
	public AudioClip chicken_cackle_03;
	public AudioClip cow_moo_01;
	public AudioClip frog_ribbit_01;
	public AudioClip geese_02;
	public AudioClip goat_bleat_15;
	public AudioClip horse_whinny_01;
	public AudioClip neighbor_dog03;
	public AudioClip PigSqueal;
	public AudioClip rooster_crow01;
	public AudioClip SheepBaa;
	public AudioClip turkey_01;

	public AudioClip household_door_open;
	public AudioClip household_door_open_1;
	public AudioClip household_door_slam_01;
	public AudioClip household_door_slam_02;
	public AudioClip household_door_slam_03;
	public AudioClip wood_door_knock_01_one_Knock;

	public AudioClip sweep_magical_03;

	public AudioClip skipSound;
	public AudioClip repeatDoubleTap;
	public AudioClip repeatDoubleTap_PC;
	
	/// <summary>
	/// Resource name of the mapping file, without the Data/ prefix; Resources.Load paths omit the
	/// extension, so a value of Sounds loads Data/Sounds.
	/// </summary>
	public string XML;

	public void ImportAudioFile() {
		// An empty name skips the whole import and leaves every clip untouched.
		if (XML != string.Empty){
			// If no TextAsset exists at this path, Resources.Load returns null and reading .text
			// throws, so the name must match an asset.
			TextAsset textAsset = (TextAsset)Resources.Load("Data/"+XML);
			XmlReader xmlReader = XmlReader.Create(new StringReader(textAsset.text));
			// Every branch advances the reader, so EOF is eventually reached: ReadInnerXml
			// consumes a matched element through its end tag, and Read moves one node otherwise.
			while (!xmlReader.EOF) {
				// Text, whitespace and end-tag nodes fall to the else branch and are stepped over
				// one at a time.
				if (xmlReader.NodeType == XmlNodeType.Element) {
					// Names are matched case-sensitively against fixed strings; if an element name
					// appears twice, the later element wins, because each load overwrites the
					// field.
					switch (xmlReader.Name)
					{
					case "cat_meow_09":
						// The element's raw inner XML is the Resources path, e.g.
						// <cow_moo_01>Audio/Cow</cow_moo_01> loads Audio/Cow; surrounding
						// whitespace becomes part of the path, a missing asset sets the field to
						// null, and an asset of another type makes the cast throw.
						cat_meow_09 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "chicken_cackle_03":
						chicken_cackle_03 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "cow_moo_01":
						cow_moo_01 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "frog_ribbit_01":
						frog_ribbit_01 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "geese_02":
						geese_02 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "goat_bleat_15":
						goat_bleat_15 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "horse_whinny_01":
						horse_whinny_01 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "neighbor_dog03":
						neighbor_dog03 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "PigSqueal":
						PigSqueal = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "rooster_crow01":
						rooster_crow01 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "SheepBaa":
						SheepBaa = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "turkey_01":
						turkey_01 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					// This element name differs from the field it fills: household_door_open is
					// set from household_door_open_04, and household_door_open_1 has no case at
					// all.
					case "household_door_open_04":
						household_door_open = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "household_door_slam_01":
						household_door_slam_01 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "household_door_slam_02":
						household_door_slam_02 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "household_door_slam_03":
						household_door_slam_03 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "wood_door_knock_01_one_Knock":
						wood_door_knock_01_one_Knock = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "sweep_magical_03":
						sweep_magical_03 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Instruction":
						Memory_Instruction = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Instruction_pc":
						Memory_Instruction_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Introduction_1_alternative":
						Memory_Introduction_1_alternative = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Introduction_1_alternative_pc":
						Memory_Introduction_1_alternative_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Introduction_1":
						Memory_Introduction_1 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Introduction_1_pc":
						Memory_Introduction_1_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Introduction_2":
						Memory_Introduction_2 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Introduction_2_pc":
						Memory_Introduction_2_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Introduction_3":
						Memory_Introduction_3 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Start_New_level":
						Memory_Start_New_level = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						case "Memory_Box_Ammount_6":
						Memory_Box_Ammount_6 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Box_Ammount_8":
						Memory_Box_Ammount_8 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Box_Ammount_12":
						Memory_Box_Ammount_12 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Box_Ammount_16":
						Memory_Box_Ammount_16 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Box_Ammount_20":
						Memory_Box_Ammount_20 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Box_Ammount_24":
						Memory_Box_Ammount_24 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Finish_Game_1":
						Memory_Finish_Game_1 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Finish_Game_2":
						Memory_Finish_Game_2 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Finish_Game_3":
						Memory_Finish_Game_3 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Finish_Game_4":
						Memory_Finish_Game_4 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Tries":
						Memory_Tries = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Finish_Level":
						Memory_Finish_Level = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Finish_all":
						Memory_Finish_all = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_and":
						Memory_and = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Boxes":
						Memory_Boxes = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_New_Highscore":
						Memory_New_Highscore = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						case "Memory_Easter_Egg_1":
						Memory_Easter_Egg_1 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Easter_Egg_2":
						Memory_Easter_Egg_2 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Memory_Easter_Egg_3":
						Memory_Easter_Egg_3 = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						case "Highscores_Double_Tap_Repeat":
						Highscores_Double_Tap_Repeat = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Highscores_Double_Tap_Repeat_PC":
						Highscores_Double_Tap_Repeat_PC = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Highscores_The_highiest":
						Highscores_The_highiest = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "NoHighscoreSavedForThisGame":
						NoHighscoreSavedForThisGame = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "General_Games_Minutes":
						General_Games_Minutes = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "General_Games_Minute":
						General_Games_Minute = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "General_Games_Second":
						General_Games_Second = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "General_Games_Seconds":
						General_Games_Seconds = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					// Unknown elements, the root included, are entered with a single Read rather
					// than skipped, so their child elements are still examined; this is how the
					// mapped elements inside the root get reached.
					default:
						xmlReader.Read ();
						break;
					}
				}
				else
					xmlReader.Read ();
			}
		}
	}
}
