/*
 * Loads every AudioClip field from an XML list kept in Resources under "Data/" plus the XML name,
 * whenever ImportAudioFile is called. The method first reallocates all arrays at fixed sizes. It
 * then walks the XML node by node, matching element names to fields and loading each element's
 * inner text as a clip path under "Audio/Blocks/", or under "Audio/" for the score clips. Repeated
 * element names fill their arrays in document order through per-name counters, while other nodes
 * are stepped over with a single Read.
 */
using System.Xml;
using System.IO;
using UnityEngine;

public class BG_SoundManager : MonoBehaviour {

	/// <summary>
	/// Length given to blocks on import; more Block elements than this throws
	/// IndexOutOfRangeException.
	/// </summary>
	public int numBlocks;

	public AudioClip[] blocks;
	public AudioClip[] clearBlocks;
	public AudioClip hitGround;
	public AudioClip switchLeft;
	public AudioClip switchRight;
	public AudioClip fastDown;

	public AudioClip welcome;
	public AudioClip instruction;
	public AudioClip instruction_pc;
	public AudioClip[] info;
	public AudioClip[] info_pc;
	public AudioClip speedUpInfo;
	public AudioClip infoEnd;
	public AudioClip good;
	public AudioClip[] eggs;
	public AudioClip lost;
	public AudioClip welldone;
	public AudioClip[] tryIt;
	public AudioClip[] nextLevel;
	public AudioClip reachLevel;
	public AudioClip youGathered;
	public AudioClip level;

	public AudioClip[] warnings;
	public AudioClip gameOver;
	public AudioClip levelUp;

	public AudioClip repeatHighScore;
	public AudioClip repeatHighScore_pc;
	public AudioClip highestScore;
	public AudioClip noScoreSaved;
	public AudioClip newHighScore;
	public AudioClip points;
	public AudioClip point;


	public AudioClip hitWall;
	public AudioClip startSound;
	public AudioClip skipSound;

	public string XML;

	public void ImportAudioFile(){
		// Every call replaces these arrays, so clips set in the inspector or by an earlier import
		// are dropped. The sizes are fixed, e.g. a third Warning or ClearBlock element overflows
		// its two-slot array.
		blocks = new AudioClip[numBlocks];
		clearBlocks = new AudioClip[2];
		info = new AudioClip[3];
		info_pc = new AudioClip[3];
		eggs = new AudioClip[3];
		nextLevel = new AudioClip[3];
		tryIt = new AudioClip[2];
		warnings = new AudioClip[2];
		
		// With an empty XML name the arrays stay freshly allocated with null slots, while single
		// clip fields keep their previous values.
		if (XML != string.Empty)
		{
			// Resources.Load yields null for a missing asset, so a wrong name fails with a
			// NullReferenceException on taStore.text.
			TextAsset taStore = (TextAsset) Resources.Load("Data/"+XML);
			XmlReader reader = XmlReader.Create(new StringReader( taStore.text ));
			
			// Each counter holds how many elements of one repeated name were read so far, which is
			// also the next free index in that array.
			int blockCounter = 0;
			int infoCounter = 0;
			int info_pcCounter = 0;
			int eggsCounter = 0;
			int tryCounter = 0;
			int nextLevelCounter = 0;
			int warningCounter = 0;
			int clearBlockCounter = 0;
			
			// ReadInnerXml moves the reader past the matched element, so matched cases must not
			// call Read as well or they could skip the following node; unmatched nodes call Read
			// once to move on.
			while(!reader.EOF)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.Name){
					case "Block":
						// The inner text becomes the resource path, e.g. <Block>drop</Block> loads
						// "Audio/Blocks/drop"; a missing clip stores null.
						blocks[blockCounter]  = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						blockCounter++;
						break;

					case "ClearBlock":
						clearBlocks[clearBlockCounter] = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						clearBlockCounter++;
						break;

					case "HitGround":
						hitGround  = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "SwitchLeft":
						switchLeft  = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
				
					case "SwitchRight":
						switchRight  = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
				
					case "FastDown":
						fastDown  = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "Warning":
						warnings[warningCounter] = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						warningCounter++;
						break;
						
					case "GameOver":
						gameOver = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "LevelUp":
						levelUp = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "Welcome":
						welcome = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
	
					case "Instruction":
						instruction = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "PCInstruction":
						instruction_pc = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "Info":
						info[infoCounter] = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						infoCounter++;
						break;
						
					case "PCInfo":
						info_pc[info_pcCounter] = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						info_pcCounter++;
						break;
						
					case "SpeedUpInfo":
						speedUpInfo = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "InfoEnd":
						infoEnd = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "Good":
						good = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "Egg":
						eggs[eggsCounter] = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						eggsCounter++;
						break;
						
					case "Lost":
						lost = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "Welldone":
						welldone = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "Try":
						tryIt[tryCounter] = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						tryCounter++;
						break;
	
					case "NextLevel":
						nextLevel[nextLevelCounter] = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						nextLevelCounter++;
						break;
						
					case "ReachLevel":
						reachLevel = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "YouGathered":
						youGathered = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "Level":
						level = (AudioClip) Resources.Load("Audio/Blocks/"+reader.ReadInnerXml());
						break;
						
					case "RepeatHighScore":
						// The score-related clips are looked up directly under "Audio/" rather
						// than "Audio/Blocks/".
						repeatHighScore = (AudioClip) Resources.Load("Audio/"+reader.ReadInnerXml());
						break;
						
					case "RepeatHighScore_PC":
						repeatHighScore_pc = (AudioClip) Resources.Load("Audio/"+reader.ReadInnerXml());
						break;
						
					case "HighestScore":
						highestScore = (AudioClip) Resources.Load("Audio/"+reader.ReadInnerXml());
						break;
						
					case "NoScoreSaved":
						noScoreSaved = (AudioClip) Resources.Load("Audio/"+reader.ReadInnerXml());
						break;
						
					case "NewHighScore":
						newHighScore = (AudioClip) Resources.Load("Audio/"+reader.ReadInnerXml());
						break;
						
					case "Points":
						points = (AudioClip) Resources.Load("Audio/"+reader.ReadInnerXml());
						break;
						
					case "Point":
						point = (AudioClip) Resources.Load("Audio/"+reader.ReadInnerXml());
						break;
					// An unknown element, such as an enclosing root, is advanced with Read, which
					// steps into its children, so known elements nested inside it are still
					// matched.
					default:
						reader.Read();
						break;
					}
				}
				else
					reader.Read();
			}
			// Releases the reader once the whole document has been consumed.
			reader.Close();
		}
	}
}
