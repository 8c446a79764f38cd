/*
 * Fills a set of public AudioClip fields and arrays from an XML file kept as a resource.
 * ImportAudioFile first gives each multi-clip category a new fixed-size array. Then, if XML names
 * a file, it reads the TextAsset at Resources/Data/<XML> and walks its elements in document order.
 * Each recognised element name selects one field, and the element's inner text is passed to
 * Resources.Load as the clip path. Repeated names fill their array slot by slot through a
 * per-category counter, so ImportAudioFile has to run before the fields reflect the XML.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds clips and has no behaviour beyond ImportAudioFile; single-clip fields that no XML element
/// names keep whatever value they had before the import.
/// </summary>
public class SD_SoundManager : MonoBehaviour
{
    public AudioClip dingSound;
    public AudioClip clapSound;
    /// <summary>
    /// Up to five clips, taken from Gong elements in the order they appear.
    /// </summary>
    public AudioClip[] gongSounds;

    /// <summary>
    /// BigSword, SmallSword, WoodenSword and SwordStrike elements fill these four arrays, which
    /// hold at most 10, 11, 5 and 7 clips respectively.
    /// </summary>
    public AudioClip[] bigSwords;
    public AudioClip[] smallSwords;
    public AudioClip[] woodenSwords;
    public AudioClip[] swordStrikes;
    public AudioClip skipSound;

    /// <summary>
    /// Filled from P1Win to P4Win elements, with capacities 3, 2, 3 and 3, so player two holds one
    /// fewer win clip than the others.
    /// </summary>
    public AudioClip[] playerOneWin;
    public AudioClip[] playerTwoWin;
    public AudioClip[] playerThreeWin;
    public AudioClip[] playerFourWin;

    /// <summary>
    /// Filled from P1Lose to P4Lose elements, at most two clips each.
    /// </summary>
    public AudioClip[] playerOneLose;
    public AudioClip[] playerTwoLose;
    public AudioClip[] playerThreeLose;
    public AudioClip[] playerFourLose;

    /// <summary>
    /// Read from the Instruction_1_Player_PC element, while the other fields of this group come
    /// from elements spelled Introduction_1_Player_a, _b, _c, _b_pc and _c_pc.
    /// </summary>
    public AudioClip instruction_1_Player_PC;
    public AudioClip instruction_1_Player_a;
    public AudioClip instruction_1_Player_b;
    public AudioClip instruction_1_Player_c;
    public AudioClip instruction_1_Player_b_pc;
    public AudioClip instruction_1_Player_c_pc;

    /// <summary>
    /// These two come from Instruction_2_Player and Instruction_2_Player_PC, and the _a, _b, _c
    /// fields and their _pc forms come from Introduction_2_Player_ elements.
    /// </summary>
    public AudioClip instruction_2_Player;
    public AudioClip instruction_2_Player_pc;
    public AudioClip instruction_2_Player_a;
    public AudioClip instruction_2_Player_b;
    public AudioClip instruction_2_Player_c;
    public AudioClip instruction_2_Player_b_pc;
    public AudioClip instruction_2_Player_c_pc;

    /// <summary>
    /// The first comes from Instruction_4_Player and the rest from Introduction_4_Player_a to _c;
    /// this group has no _pc variants.
    /// </summary>
    public AudioClip instruction_4_Player;
    public AudioClip instruction_4_Player_a;
    public AudioClip instruction_4_Player_b;
    public AudioClip instruction_4_Player_c;

    /// <summary>
    /// At most two clips, from Fight elements.
    /// </summary>
    public AudioClip[] fight;
    public AudioClip start;
    public AudioClip prepare_To_Fight;
    public AudioClip well_Done;
    public AudioClip japanese_Who_The_Hell;
    public AudioClip japanese_Come_On;
    public AudioClip japanese_Faster;
    public AudioClip laughter;
    public AudioClip japanese_Start;
    /// <summary>
    /// At most three clips, from Ready elements.
    /// </summary>
    public AudioClip[] ready;
    public AudioClip upper;
    public AudioClip lower;

    public AudioClip upperLeft;
    public AudioClip upperRight;
    public AudioClip lowerLeft;
    public AudioClip lowerRight;

    public AudioClip wins;
    public AudioClip won;
    public AudioClip you_won;
    public AudioClip you_lose;
    public AudioClip you_lost;

    /// <summary>
    /// At most two clips, from Out_Of_Challenge elements.
    /// </summary>
    public AudioClip[] out_of_challenge;
    /// <summary>
    /// Ten slots filled from Opponent elements in document order, so the XML order decides which
    /// index each opponent clip gets.
    /// </summary>
    public AudioClip[] opponents;
    public AudioClip opponent_Introduction;
    /// <summary>
    /// At most two clips, from NextOpponent elements.
    /// </summary>
    public AudioClip[] nextOpponent;


    public AudioClip you_have;
    public AudioClip your_Opponent_Has;
    public AudioClip your_Opponent_Wins;
    public AudioClip ready_For_Next;

    /// <summary>
    /// At most four clips, from Tie elements.
    /// </summary>
    public AudioClip[] tie;
    public AudioClip has;
    public AudioClip round;
    /// <summary>
    /// Hits and Stop elements fill these two arrays, with at most three and two clips.
    /// </summary>
    public AudioClip[] hits;
    public AudioClip[] stop;

    public AudioClip total_Hits;
    /// <summary>
    /// Filled from Samurai_2_Final_Opponent elements, at most two clips; the three single final
    /// fields below likewise come from elements with the Samurai_2_Final_ prefix.
    /// </summary>
    public AudioClip[] finalOpponent;
    public AudioClip finalBattle;
    public AudioClip finalWin;
    public AudioClip finalScore;

    

    public AudioClip repeatHighScore;
    /// <summary>
    /// Element names match case-sensitively, so the XML must say RepeatHighScore_PC, not
    /// RepeatHighScore_pc.
    /// </summary>
    public AudioClip repeatHighScore_pc;
    public AudioClip highestScore;
    public AudioClip noScoreSaved;
    public AudioClip newHighScore;

    public AudioClip tooFast;
    public AudioClip youWereTooFast;


    public AudioClip slapSound;

    /// <summary>
    /// These two come from lower-case left and right elements; an element named Left would not
    /// match and would fall to the default branch.
    /// </summary>
    public AudioClip left;
    public AudioClip right;

    public AudioClip hit;
    public AudioClip points;
    public AudioClip and;

    /// <summary>
    /// Name of the TextAsset under Resources/Data, given without a file extension as Resources.Load
    /// expects; when it is empty, ImportAudioFile only resets the arrays.
    /// </summary>
    public string XML;

    private static Dictionary<string, int> db;

    /// <summary>
    /// Rebuilds the clip arrays, then assigns clips from the XML in one forward pass. If
    /// Data/&lt;XML&gt; is not found, txtDoc is null and reading .text throws
    /// NullReferenceException. A clip path that is not found makes Resources.Load return null,
    /// which the cast lets through, so that field or slot ends up null. An asset that exists but is
    /// not an AudioClip throws InvalidCastException.
    /// </summary>
    public void ImportAudioFile()
    {
        // These sizes cap how many elements of each repeated name the XML may hold, because the
        // counters below index straight into the arrays. For example, a sixth Gong would write
        // gongSounds[5] and throw IndexOutOfRangeException. The arrays are allocated before the
        // XML check, so an empty XML still leaves every array with only null slots.
        ready = new AudioClip[3];
        out_of_challenge = new AudioClip[2];
        opponents = new AudioClip[10];
        nextOpponent = new AudioClip[2];
        tie = new AudioClip[4];
        fight = new AudioClip[2];
        bigSwords = new AudioClip[10];
        smallSwords = new AudioClip[11];
        woodenSwords = new AudioClip[5];
        swordStrikes = new AudioClip[7];
        hits = new AudioClip[3];
        finalOpponent = new AudioClip[2];
        stop = new AudioClip[2];
        playerOneWin = new AudioClip[3];
        playerTwoWin = new AudioClip[2];
        playerThreeWin = new AudioClip[3];
        playerFourWin = new AudioClip[3];
        playerOneLose = new AudioClip[2];
        playerTwoLose = new AudioClip[2];
        playerThreeLose = new AudioClip[2];
        playerFourLose = new AudioClip[2];
        gongSounds = new AudioClip[5];

        if (XML != string.Empty)
        {
            // The path is relative to a Resources folder, so XML = "Sounds" loads the TextAsset at
            // Resources/Data/Sounds.
            TextAsset txtDoc = (TextAsset)Resources.Load("Data/" + XML);
            // The asset's text is parsed from memory through a StringReader.
            XmlReader xmlReader = XmlReader.Create(new StringReader(txtDoc.text));

            // Each counter is local to this call, so indices restart at 0 on every import and the
            // n-th matching element in the document lands in slot n-1.
            int bigSwordCount = 0;
            int smallSwordCount = 0;
            int woodenSwordCount = 0;
            int swordStrikeCount = 0;

            int p1LoseCount = 0;
            int p2LoseCount = 0;
            int p3LoseCount = 0;
            int p4LoseCount = 0;

            int p1WinCount = 0;
            int p2WinCount = 0;
            int p3WinCount = 0;
            int p4WinCount = 0;

            int readyCount = 0;
            int fightCount = 0;
            int outOfChallengeCount = 0;
            int opponentCount = 0;

            int nextOpponentCount = 0;
            int tieCount = 0;
            int finalOpponentCount = 0;
            int hitsCount = 0;
            int stopCount = 0;

            int gongsCount = 0;

            // Every iteration must move the reader forward: matched cases do it through
            // ReadInnerXml, and the default case and non-element nodes do it through Read.
            // Dropping either advance would leave the reader on the same node and loop forever.
            while (!xmlReader.EOF)
            {
                // Declarations, whitespace, text and end tags go to the else branch, which just
                // steps past them.
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Matching uses the element's qualified name and is case-sensitive. A
                    // recognised element is consumed whole by ReadInnerXml, so anything nested
                    // inside it is never matched on its own.
                    switch (xmlReader.Name)
                    {
                        case "Ding":
                            // ReadInnerXml returns everything between the start and end tag as a
                            // string and leaves the reader on the node after the end tag, so no
                            // extra Read is needed. The string is used verbatim as the resource
                            // path, so whitespace or child markup inside the element would become
                            // part of the path.
                            dingSound = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Clap":
                            clapSound = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Gong":
                            // The slot is written before the counter is bumped: the first Gong
                            // goes to index 0, the second to index 1, and so on up to index 4.
                            gongSounds[gongsCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            gongsCount++;
                            break;
                        case "BigSword":
                            bigSwords[bigSwordCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            bigSwordCount++;
                            break;
                        case "SmallSword":
                            smallSwords[smallSwordCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            smallSwordCount++;
                            break;
                        case "WoodenSword":
                            woodenSwords[woodenSwordCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            woodenSwordCount++;
                            break;
                        case "SwordStrike":
                            swordStrikes[swordStrikeCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            swordStrikeCount++;
                            break;
                        case "Slap":
                            slapSound = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;

                        case "P1Lose":
                            playerOneLose[p1LoseCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            p1LoseCount++;
                            break;
                        case "P2Lose":
                            playerTwoLose[p2LoseCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            p2LoseCount++;
                            break;
                        case "P3Lose":
                            playerThreeLose[p3LoseCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            p3LoseCount++;
                            break;
                        case "P4Lose":
                            playerFourLose[p4LoseCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            p4LoseCount++;
                            break;

                        case "P1Win":
                            playerOneWin[p1WinCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            p1WinCount++;
                            break;
                        case "P2Win":
                            playerTwoWin[p2WinCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            p2WinCount++;
                            break;
                        case "P3Win":
                            playerThreeWin[p3WinCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            p3WinCount++;
                            break;
                        case "P4Win":
                            playerFourWin[p4WinCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            p4WinCount++;
                            break;

                        case "Instruction_1_Player_PC":
                            instruction_1_Player_PC = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        // The element is named Introduction_1_Player_a but fills
                        // instruction_1_Player_a, and the same holds for every Introduction_ case
                        // below.
                        case "Introduction_1_Player_a":
                            instruction_1_Player_a = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_1_Player_b":
                            instruction_1_Player_b = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_1_Player_c":
                            instruction_1_Player_c = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_1_Player_b_pc":
                            instruction_1_Player_b_pc = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_1_Player_c_pc":
                            instruction_1_Player_c_pc = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;

                        case "Instruction_2_Player":
                            instruction_2_Player = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Instruction_2_Player_PC":
                            instruction_2_Player_pc = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_2_Player_a":
                            instruction_2_Player_a = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_2_Player_b":
                            instruction_2_Player_b = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_2_Player_b_pc":
                            instruction_2_Player_b_pc = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_2_Player_c":
                            instruction_2_Player_c = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_2_Player_c_pc":
                            instruction_2_Player_c_pc = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;

                        case "Instruction_4_Player":
                            instruction_4_Player = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_4_Player_a":
                            instruction_4_Player_a = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_4_Player_b":
                            instruction_4_Player_b = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Introduction_4_Player_c":
                            instruction_4_Player_c = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Fight":
                            fight[fightCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            fightCount++;
                            break;
                        case "Start":
                            start = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Prepare_To_Fight":
                            prepare_To_Fight = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Well_Done":
                            well_Done = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Japanese_Who_The_Hell":
                            japanese_Who_The_Hell = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Japanese_Come_On":
                            japanese_Come_On = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Japanese_Faster":
                            japanese_Faster = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Laughter":
                            laughter = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Japanese_Start":
                            japanese_Start = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Ready":
                            ready[readyCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            readyCount++;
                            break;
                        case "Upper":
                            upper = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Lower":
                            lower = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "UpperLeft":
                            upperLeft = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "UpperRight":
                            upperRight = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "LowerLeft":
                            lowerLeft = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "LowerRight":
                            lowerRight = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Wins":
                            wins = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Won":
                            won = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "You_Won":
                            you_won = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "You_Lose":
                            you_lose = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "You_Lost":
                            you_lost = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Out_Of_Challenge":
                            out_of_challenge[outOfChallengeCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            outOfChallengeCount++;
                            break;
                        case "Opponent":
                            opponents[opponentCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            opponentCount++;
                            break;
                        case "Opponent_Introduction":
                            opponent_Introduction = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "NextOpponent":
                            nextOpponent[nextOpponentCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            nextOpponentCount++;
                            break;
                        case "You_Have":
                            you_have = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Your_Opponent_Has":
                            your_Opponent_Has = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Your_Opponent_Wins":
                            your_Opponent_Wins = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Ready_For_Next":
                            ready_For_Next = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Tie":
                            tie[tieCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            tieCount++;
                            break;
                        case "Has":
                            has = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Round":
                            round = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        // The Samurai_2_Final_ prefix appears only in the XML names; the fields
                        // are finalOpponent, finalBattle, finalWin and finalScore.
                        case "Samurai_2_Final_Opponent":
                            finalOpponent[finalOpponentCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            finalOpponentCount++;
                            break;
                        case "Samurai_2_Final_Battle":
                            finalBattle = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Samurai_2_Final_Win":
                            finalWin = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Samurai_2_Final_Score":
                            finalScore = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Hits":
                            hits[hitsCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            hitsCount++;
                            break;
                        case "Total_Hits":
                            total_Hits = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "Stop":
                            stop[stopCount] = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            stopCount++;
                            break;
                        case "RepeatHighScore":
                            repeatHighScore = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "RepeatHighScore_PC":
                            repeatHighScore_pc = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "HighestScore":
                            highestScore = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "NoScoreSaved":
                            noScoreSaved = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "NewHighScore":
                            newHighScore = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;

                        case "TooFast":
                            tooFast = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;

                        case "YouWereTooFast":
                            youWereTooFast = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;

                        case "left":
                            left = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        case "right":
                            right = (AudioClip)Resources.Load(xmlReader.ReadInnerXml());
                            break;
                        // Any other element, such as a wrapping root, is stepped into with Read
                        // rather than skipped, so the known elements nested inside it are still
                        // found.
                        default:
                            xmlReader.Read();
                            break;
                    }

                }
                else
                    xmlReader.Read();

            }

            // Reached only after a full pass to EOF; an exception thrown inside the loop leaves
            // the method before this line.
            xmlReader.Close();
        }
    }
}
