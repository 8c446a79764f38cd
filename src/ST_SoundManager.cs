/*
 * Loads the game's sound effects and voice-over clips into public fields from an XML text asset.
 * In that asset, each element names the resource path of one clip. ImportAudioFile first gives
 * every array field a fixed size. Then, when XML is set, it streams the asset's elements and
 * switches on each element name to pick the matching field, loading the clip with Resources.Load.
 * Repeated element names fill an array slot by slot in document order, with one local counter per
 * array. Single-clip fields with no matching element keep their previous value, but the arrays are
 * replaced on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

/// <summary>
/// Single-clip fields are set by one element each. Array fields get their capacity from
/// ImportAudioFile, not from their declaration.
/// </summary>
public class ST_SoundManager : MonoBehaviour {
	//////////////////////////////////////////////////////////////		
	public AudioClip dingSound;
	public AudioClip clapSound;
	/// <summary>
	/// ImportAudioFile resizes this to five slots, filled by successive Gong elements.
	/// </summary>
	public AudioClip[] gongSounds;
	public AudioClip slapSound;
	public AudioClip skipSound;
	//////////////////////////////////////////////////////////////
	public AudioClip[] playerOneHit;
	/// <summary>
	/// Each per-player hit, win and lose array is reallocated by ImportAudioFile with its own
	/// capacity.
	/// </summary>
	public AudioClip[] playerTwoHit;
	public AudioClip[] playerThreeHit;
	public AudioClip[] playerFourHit;
	//////////////////////////////////////////////////////////////
	public AudioClip[] playerOneWin;
	public AudioClip[] playerTwoWin;
	public AudioClip[] playerThreeWin;
	public AudioClip[] playerFourWin;
	//////////////////////////////////////////////////////////////   
	public AudioClip[] playerOneLose;
	public AudioClip[] playerTwoLose;
	public AudioClip[] playerThreeLose;
	public AudioClip[] playerFourLose;
	//////////////////////////////////////////////////////////////
	public AudioClip instruction_1_Player;
	public AudioClip instruction_1_Player_pc;
	public AudioClip instruction_1_Player_a;
	public AudioClip instruction_1_Player_b;
	public AudioClip instruction_1_Player_c;
	public AudioClip instruction_1_Player_b_pc;
	public AudioClip instruction_1_Player_c_pc;
	//////////////////////////////////////////////////////////////
	public AudioClip instruction_2_Player;
	public AudioClip instruction_2_Player_a;
	public AudioClip instruction_2_Player_b;
	public AudioClip instruction_2_Player_c;
	public AudioClip instruction_2_Player_b_pc;
	public AudioClip instruction_2_Player_c_pc;
	//////////////////////////////////////////////////////////////
	public AudioClip instruction_4_Player;
	public AudioClip instruction_4_Player_a;
	public AudioClip instruction_4_Player_b;
	public AudioClip instruction_4_Player_c;
	//////////////////////////////////////////////////////////////
	public AudioClip[] fight;
	public AudioClip start;
	//////////////////////////////////////////////////////////////
	public AudioClip prepare_To_Fight;
	public AudioClip[] well_Done;
	//////////////////////////////////////////////////////////////
	public AudioClip all_Samurai_Lose;
	public AudioClip you_Were_All_Too_Slow;
	public AudioClip youre_All_Out;
	public AudioClip japanese_Who_The_Hell;
	//////////////////////////////////////////////////////////////
	public AudioClip japanese_Come_On;
	public AudioClip japanese_Faster;
	public AudioClip laughter;
	public AudioClip japanese_Start;
	//////////////////////////////////////////////////////////////
	public AudioClip[] ready;
	public AudioClip tooFast;
	public AudioClip youWereTooFast;
	public AudioClip currentScores;
	public AudioClip lose_A_Point;
	public AudioClip[] samurai;
	public AudioClip upper;
	public AudioClip lower;
	public AudioClip upperLeft;
	public AudioClip upperRight;
	public AudioClip lowerLeft;
	public AudioClip lowerRight;
	public AudioClip wins;
	public AudioClip won;
	public AudioClip you_won;
	//////////////////////////////////////////////////////////////
	public AudioClip you_lose;
	public AudioClip you_lost;
	public AudioClip[] out_of_challenge;
	//////////////////////////////////////////////////////////////        
	//////////////////////////////////////////////////////////////
	public AudioClip[] opponents;
	public AudioClip opponent_Introduction;
	/// <summary>
	/// Two slots after import; tie then gets four and cry five.
	/// </summary>
	public AudioClip[] nextOpponent;
	//////////////////////////////////////////////////////////////
	public AudioClip you_have;
	//////////////////////////////////////////////////////////////
	public AudioClip your_Opponent_Has;
	//////////////////////////////////////////////////////////////
	public AudioClip your_Opponent_Gets_Point;
	//////////////////////////////////////////////////////////////
	public AudioClip your_Opponent_Wins;
	//////////////////////////////////////////////////////////////
	public AudioClip lost_Tournament;
	public AudioClip won_Tournament;
	public AudioClip ready_For_Next;
	//////////////////////////////////////////////////////////////        
	public AudioClip[] tie;
	public AudioClip[] cry;
	public AudioClip has;
	//////////////////////////////////////////////////////////////   
	public AudioClip[] point;
	public AudioClip points;
	//////////////////////////////////////////////////////////////        
	public AudioClip round;
	public AudioClip repeatHighScore;
	/// <summary>
	/// Filled from the element RepeatHighScore_PC. Tags match case-sensitively, so
	/// RepeatHighScore_pc would fall to the default branch.
	/// </summary>
	public AudioClip repeatHighScore_pc;
	public AudioClip highestScore;
	public AudioClip noScoreSaved;
	public AudioClip newHighScore;
	public AudioClip second;
	public AudioClip seconds;
	public AudioClip left;
	public AudioClip right;
	public AudioClip took_you;
	//////////////////////////////////////////////////////////////
	public AudioClip tooSlow;
	//////////////////////////////////////////////////////////////
	public AudioClip yourScore;
	//////////////////////////////////////////////////////////////
	//SamuraiJam NewVoice Over////////////////////////////////
	public AudioClip draw;
	public AudioClip finishGameIn;
	public AudioClip and;

	/// <summary>
	/// Name of the text asset under a Resources/Data folder that lists the clip paths. The empty
	/// string skips all clip loading.
	/// </summary>
	public string XML;
    private static Dictionary<string, int> dc;

	/// <summary>
	/// Rebuilds every array field at a fixed capacity. Unless XML is the empty string, it then
	/// reads Resources/Data/&lt;XML&gt; and assigns a clip for each recognised element. Each
	/// element's inner text goes unchanged to Resources.Load as a path relative to a Resources
	/// folder, without file extension. The result is cast to AudioClip: a missing resource yields
	/// null, and a non-audio asset makes the cast throw.
	/// </summary>
	public void ImportAudioFile() {
		// These allocations run before the XML check, so even with an empty XML each array is
		// replaced by a new all-null one. Capacities are hard limits: a sixth Gong or a fifth
		// P1Hit indexes past the array and throws IndexOutOfRangeException, stopping the import
		// part-way. Fewer entries leave the tail slots null.
		playerOneHit = new AudioClip[4];
		playerTwoHit = new AudioClip[4];
		playerThreeHit = new AudioClip[4];
		// Player four gets five hit slots, one more than the other players.
		playerFourHit = new AudioClip[5];
		playerOneLose = new AudioClip[2];
		playerTwoLose = new AudioClip[2];
		playerThreeLose = new AudioClip[2];
		playerFourLose = new AudioClip[2];
		playerOneWin = new AudioClip[3];
		// Player two gets two win slots; players one, three and four get three.
		playerTwoWin = new AudioClip[2];
		playerThreeWin = new AudioClip[3];
		playerFourWin = new AudioClip[3];
		gongSounds = new AudioClip[5];
		ready = new AudioClip[3];
		well_Done = new AudioClip[6];
		samurai = new AudioClip[4];
		out_of_challenge = new AudioClip[2];
		opponents = new AudioClip[10];
		nextOpponent = new AudioClip[2];
		tie = new AudioClip[4];
		cry = new AudioClip[5];
		fight = new AudioClip[2];

		if (XML != string.Empty) {

			// If no asset exists at this path, Resources.Load returns null and reading t.text
			// throws NullReferenceException.
			TextAsset t = (TextAsset)Resources.Load ("Data/"+XML);
			// A new reader sits on no node, so NodeType is None. The first loop pass therefore
			// takes the else branch, and Read moves onto the first node.
			XmlReader xmlReader = XmlReader.Create (new StringReader (t.text));
			// One write index per array field, each starting at zero and rising by one after every
			// matching element. So the n-th P1Hit element lands in playerOneHit[n-1].
			int p1_HitNumber = 0;
			int p2_HitNumber = 0;
			int p3_HitNumber = 0;
			int p4_HitNumber = 0;
			int p1_LoseNumber = 0;
			int p2_LoseNumber = 0;
			int p3_LoseNumber = 0;
			int p4_LoseNumber = 0;
			int p1_WinNumber = 0;
			int p2_WinNumber = 0;
			int p3_WinNumber = 0;
			int p4_WinNumber = 0;
			int gongNumber = 0;
			int readyNumber = 0;
			int well_DoneNumber = 0;
			int samuraiNumber = 0;
			int outOfNumber = 0;
			int opponentNumber = 0;
			int _nextOpponent = 0;
			int _tie = 0;
			int _cry = 0;
			int _fight = 0;

			// Each pass must move the reader forward once: ReadInnerXml does this in a matched
			// case, Read does it otherwise. A branch that did neither would loop forever on the
			// same node.
			while (!xmlReader.EOF) {
				// Only element start tags are dispatched. Declarations, whitespace, text, comments
				// and end tags all go through the else branch's Read.
				if (xmlReader.NodeType == XmlNodeType.Element) {
					switch (xmlReader.Name) {
						
					case "Ding":
						// ReadInnerXml returns the element's raw content and leaves the reader on
						// the node after the end tag, so no extra Read is needed. Any whitespace
						// inside the element is passed on as part of the path.
						dingSound = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Clap":
						clapSound = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Gong":
						// For example, the third Gong element finds gongNumber at 2 and stores
						// into gongSounds[2].
						gongSounds [gongNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						gongNumber++;
						break;
						
					case "Slap":
						slapSound = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "P1Hit":
						playerOneHit [p1_HitNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p1_HitNumber++;
						break;
					case "P2Hit":
						playerTwoHit [p2_HitNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p2_HitNumber++;
						break;
					case "P3Hit":
						playerThreeHit [p3_HitNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p3_HitNumber++;
						break;
					case "P4Hit":
						playerFourHit [p4_HitNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p4_HitNumber++;
						break;
						
					case "P1Lose":
						playerOneLose [p1_LoseNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p1_LoseNumber++;
						break;
					case "P2Lose":
						playerTwoLose [p2_LoseNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p2_LoseNumber++;
						break;
					case "P3Lose":
						playerThreeLose [p3_LoseNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p3_LoseNumber++;
						break;
					case "P4Lose":
						playerFourLose [p4_LoseNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p4_LoseNumber++;
						break;
						
					case "P1Win":
						playerOneWin [p1_WinNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p1_WinNumber++;
						break;
					case "P2Win":
						playerTwoWin [p2_WinNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p2_WinNumber++;
						break;
					case "P3Win":
						playerThreeWin [p3_WinNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p3_WinNumber++;
						break;
					case "P4Win":
						playerFourWin [p4_WinNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						p4_WinNumber++;
						break;
						
					case "Instruction_1_Player":
						instruction_1_Player = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_1_Player_pc":
						instruction_1_Player_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_1_Player_a":
						instruction_1_Player_a = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_1_Player_b":
						instruction_1_Player_b = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_1_Player_c":
						instruction_1_Player_c = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_1_Player_b_pc":
						instruction_1_Player_b_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_1_Player_c_pc":
						instruction_1_Player_c_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "Instruction_2_Player":
						instruction_2_Player = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_2_Player_a":
						instruction_2_Player_a = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_2_Player_b":
						instruction_2_Player_b = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_2_Player_b_pc":
						instruction_2_Player_b_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_2_Player_c":
						instruction_2_Player_c = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_2_Player_c_pc":
						instruction_2_Player_c_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "Instruction_4_Player":
						instruction_4_Player = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_4_Player_a":
						instruction_4_Player_a = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_4_Player_b":
						instruction_4_Player_b = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Instruction_4_Player_c":
						instruction_4_Player_c = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Fight":
						// At most two Fight elements fit; a third would index past the array.
						fight [_fight] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						_fight++;
						break;
					case "Start":
						start = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "Prepare_To_Fight":
						prepare_To_Fight = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Well_Done":
						// Well_Done has six slots, the largest capacity after opponents.
						well_Done [well_DoneNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						well_DoneNumber++;
						break;
						
					case "All_Samurai_Lose":
						all_Samurai_Lose = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "You_Were_All_Too_Slow":
						you_Were_All_Too_Slow = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Youre_All_Out":
						youre_All_Out = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Japanese_Who_The_Hell":
						japanese_Who_The_Hell = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "Japanese_Come_On":
						japanese_Come_On = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Japanese_Faster":
						japanese_Faster = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Laughter":
						laughter = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Japanese_Start":
						japanese_Start = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "Ready":
						ready [readyNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						readyNumber++;
						break;
					case "TooFast":
						tooFast = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "YouWereTooFast":
						youWereTooFast = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "CurrentScores":
						currentScores = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Lose_A_Point":
						lose_A_Point = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "Samurai":
						samurai [samuraiNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						samuraiNumber++;
						break;
					case "Upper":
						upper = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Lower":
						lower = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "UpperLeft":
						upperLeft = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "UpperRight":
						upperRight = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "LowerLeft":
						lowerLeft = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "LowerRight":
						lowerRight = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Wins":
						wins = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Won":
						won = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "You_Won":
						you_won = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "You_Lose":
						you_lose = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "You_Lost":
						you_lost = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Out_Of_Challenge":
						out_of_challenge [outOfNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						outOfNumber++;
						break;
					case "Opponent":
						// Up to ten Opponent elements fill opponents in document order.
						opponents [opponentNumber] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						opponentNumber++;
						break;
					case "Opponent_Introduction":
						opponent_Introduction = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "NextOpponent":
						nextOpponent [_nextOpponent] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						_nextOpponent++;
						break;
						
					case "You_Have":
						you_have = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "Your_Opponent_Has":
						your_Opponent_Has = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "Your_Opponent_Gets_Point":
						your_Opponent_Gets_Point = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Your_Opponent_Wins":
						your_Opponent_Wins = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Lost_Tournament":
						lost_Tournament = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Won_Tournament"
						: won_Tournament = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Ready_For_Next":
						ready_For_Next = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Tie":
						tie [_tie] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						_tie++;
						break;
						
					case "Cry":
						cry [_cry] = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						_cry++;
						break;
					case "Has":
						has = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Round":
						round = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "RepeatHighScore"
						: repeatHighScore = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "RepeatHighScore_PC":
						repeatHighScore_pc = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "HighestScore"
						: highestScore = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "NoScoreSaved":
						noScoreSaved = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "NewHighScore"
						: newHighScore = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "Points":
						points = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					// The tags left, right, second, seconds and took_you are lowercase, unlike
					// most tags here. Capitalised forms fall to the default branch.
					case "left":
						left = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
						
					case "right":
						right = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "second":
						second = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "seconds":
						seconds = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					case "took_you":
						took_you = (AudioClip)Resources.Load (xmlReader.ReadInnerXml ());
						break;
					// An unrecognised element, including any root that wraps the entries, is
					// entered with a plain Read. Its child elements are then visited on later
					// passes, so recognised entries nested inside it are still loaded.
					default:
						xmlReader.Read ();
						break;
					} 
				} 
				else
					xmlReader.Read ();
			} 
			// Reached only when the loop hits EOF; an exception thrown inside the loop skips this
			// call.
			xmlReader.Close ();
		}
	}
}
