/*
 * Keeps a single persistent copy of the scores, flags and per-game progress for eight mini-games,
 * and mirrors it to an XML file under Application.persistentDataPath. The first instance loads the
 * file in Awake and survives scene changes, and the static methods reach it through _instance.
 * SaveGame stores a HighScore and rewrites the whole file with every field, while LoadScore
 * re-reads the whole file before answering. LoadXml walks the file forward and relies on elements
 * appearing in the order SaveXml writes them. PostHighScore turns the scores into an encrypted
 * query string and opens it as a URL.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System;
using System.Collections.Generic;

public class SaveLoadManager : MonoBehaviour {

	public static SaveLoadManager _instance;

	public string saveFileName = "AudioHubScores.xml";

	/// <summary>
	/// Per-game flags indexed by (int)Games. Both arrays are saved and loaded element by element,
	/// so their length sets how many entries each XML section holds.
	/// </summary>
	public bool[] hasContinue = new bool[8];
	public bool[] skippable = new bool[8];

	/// <summary>
	/// One HighScore per game, indexed by (int)Games. A null slot means nothing is stored yet; it
	/// is replaced by a single zero rank when the file is saved or when the score is requested.
	/// </summary>
	HighScore[] scores = new HighScore[8];
	public bool[] visibleBonusFlag = new bool[8];
	public long slotMoney;
	public int ST_Level;
	public int SD_Level;
	public float ST_TotalTime;
	public int SD_TotalHits;
	public int Archery_level;
	public int Archery_totalScore;
	public int Memory_level;
	public int Memory_numTries;
	public float Memory_totalTime;
	public float Labyrinth_totalTime;
	public int Labyrinth_level;
	public int hunt_level;
	public float hunt_totalTime;

	public int ST_CurrentScore;
	public int SD_CurrentScore;
	public int Memory_totalScore;

	public int ST_MyScore;
	public int ST_OpponentScore;
	public int ST_Round;

	public int archery_ShotsLeft;
	public int archery_currentScore;

	public int hunt_ShotsLeft;

	static Dictionary<string, int> dd;

	/// <summary>
	/// Produces tab-indented output with attributes kept on the element's own line, so the saved
	/// file stays readable by hand.
	/// </summary>
	private XmlWriterSettings xmlWriterSettings = new XmlWriterSettings () {
		Indent = true,
		IndentChars = "\t",
		NewLineOnAttributes = false,
	};

	/// <summary>
	/// Values double as indices into the eight-element arrays. MAX_COUNT is the array size, and it
	/// is also what getGame returns for an unrecognised name, which makes LoadXml skip that entry.
	/// </summary>
	public enum Games {
		SLOT_MACHINE = 0,
		ARCHERY = 1,
		HUNT = 2,
		SAMURAI_TOURNAMENT = 3,
		SAMURAI_DOJO = 4,
		LABYRINTH = 5,
		MEMORY = 6,
		BLOCKS = 7,
		MAX_COUNT = 8,
	}


	/// <summary>
	/// Sets up the singleton: the first instance survives scene loads and fills its fields from
	/// disk. Any later copy destroys its own GameObject, so only one set of data exists.
	/// </summary>
	void Awake() {
		if (_instance == null) {
			DontDestroyOnLoad (gameObject);
			_instance = this;
			LoadXml ();
		} else if (_instance != this) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Needs _instance to exist. Builds the payload as 'NAME:score,' for each game in enum order,
	/// with underscores turned into spaces; for example, slot 0 with no score gives 'SLOT
	/// MACHINE:0,'.
	/// </summary>
	public static void PostHighScore()
	{
		string result = "http://www.scoreboard.example/highscores/savehighscore/?" +
			"scores=";

		string scoreString = string.Empty;

		string startFlag = ",";
		string sep = ":";

		for (int i = 0; i < (int)Games.MAX_COUNT; i++) {
			// Concatenating the enum value with an empty string yields its name, for example
			// SAMURAI_DOJO.
			string gname = string.Empty + (Games)i;
			if( gname.Contains("_") ) {
				gname = gname.Replace("_", " ");
			}
			scoreString += gname;
			scoreString += sep;
			// A missing score is sent as 0; otherwise HighScore's own ToString decides the text.
			scoreString += _instance.scores[i] == null ? "0" : _instance.scores[i].ToString();
			scoreString += startFlag;
		}
			

		// The timestamp uses the device's local time and default formatting. A donation part is
		// added only when the amount is positive.
		scoreString += "Upload date: " + System.DateTime.Now;
		if( SettingsManager.settings.donateAmount > 0 ) {
			scoreString += ",Donation: " + SettingsManager.settings.donateAmount;
		}


		// The payload is encrypted, then URL-escaped so the result can sit after 'scores=' in the
		// query string. Application.OpenURL then hands the finished address to the platform to
		// open.
		string UrlPart = Cryptography.AES.Encrypt (scoreString, "YOUR_ENCRYPTION_KEY");
		UrlPart = WWW.EscapeURL (UrlPart);

		result += UrlPart;
		Application.OpenURL (result);
	}

	/// <summary>
	/// Replaces the game's slot and rewrites the file at once. This also persists every public
	/// progress field at its current in-memory value.
	/// </summary>
	public static void SaveGame(Games game, HighScore newScore) {
		_instance.scores [(int)game] = newScore;
		_instance.SaveXml ();
	}

	/// <summary>
	/// Reloads the file first, so if a save file exists, any public progress fields changed since
	/// the last save are overwritten with their stored values. A game that was never saved gets a
	/// zero score with one rank; it is kept in memory, so later calls return the same object.
	/// </summary>
	public static HighScore LoadScore(Games game) {
		_instance.LoadXml ();
		if (_instance.scores [(int)game] == null) {
			long[] inner = new long[1];
			float[] innerTimers = new float[1];
			_instance.scores [(int)game] = new HighScore (inner, innerTimers);
		}
		return _instance.scores[(int)game];
	}

	/// <summary>
	/// Overwrites the file each time. The layout is SaveFile containing the HighScore, CheckFlag,
	/// ContinueFlag, SightedFlag and SaveInfo sections in that order, which LoadXml depends on.
	/// </summary>
	void SaveXml() {
		using (XmlWriter writer = XmlWriter.Create(Application.persistentDataPath + "/" + saveFileName, xmlWriterSettings))
		{
			writer.WriteStartDocument ();
			writer.WriteStartElement ("SaveFile");

			writer.WriteStartElement ("HighScore");
			for (int i = 0; i < scores.Length; i++) {
				writer.WriteStartElement ("Score");
				writer.WriteAttributeString ("GameName", string.Empty + (Games)i);

				// Null slots are filled here as well, so the file holds a Score element for each
				// of the eight games.
				if (scores[i] == null) {
					long[] inner = new long[1];
					float[] innerTimers = new float[1];
					scores [i] = new HighScore (inner, innerTimers);
				}

				// NumRanks comes before the pairs so the loader can size its arrays. Each rank
				// writes a GameScore and then a Timer, so timers must be at least as long as
				// gameScores.
				writer.WriteElementString ("NumRanks", string.Empty + scores[i].gameScores.Length);
				for (int j = 0; j < scores [i].gameScores.Length; j++) {
					writer.WriteElementString ("GameScore", scores [i].gameScores [j].ToString ());
					// XmlConvert writes culture-independent number text, which matches
					// ReadElementContentAsFloat on load.
					writer.WriteElementString ("Timer", XmlConvert.ToString (scores [i].timers [j]));
				}
				writer.WriteEndElement ();
			}
			writer.WriteEndElement ();

			writer.WriteStartElement ("CheckFlag");
			for (int i = 0; i < skippable.Length; i++) {
				writer.WriteElementString ("Skippable", XmlConvert.ToString(skippable[i]));
			}
			writer.WriteEndElement ();

			writer.WriteStartElement ("ContinueFlag");
			for (int i = 0; i < hasContinue.Length; i++) {
				writer.WriteElementString ("HasContinue", XmlConvert.ToString(hasContinue[i]));
			}
			writer.WriteEndElement ();

			writer.WriteStartElement ("SightedFlag");
			for (int i = 0; i < visibleBonusFlag.Length; i++) {
				writer.WriteElementString ("playedOnSighted", XmlConvert.ToString (visibleBonusFlag [i]));
			}
			writer.WriteEndElement ();

			// Each value here is read back by name in exactly this order, so adding or moving an
			// element needs the same change in LoadXml.
			writer.WriteStartElement ("SaveInfo");
			writer.WriteElementString ("Money", string.Empty + slotMoney);
			writer.WriteElementString ("ST_Level", string.Empty + ST_Level);
			writer.WriteElementString ("SD_Level", string.Empty + SD_Level);
			writer.WriteElementString ("ST_TotalTime", XmlConvert.ToString (ST_TotalTime));
			writer.WriteElementString ("SD_TotalHits", string.Empty + SD_TotalHits);
			writer.WriteElementString ("Archery_level", string.Empty + Archery_level);
			writer.WriteElementString ("Archery_totalScore", string.Empty + Archery_totalScore);
			writer.WriteElementString ("Memory_level", string.Empty + Memory_level);
			writer.WriteElementString ("Memory_numTries", string.Empty + Memory_numTries);
			writer.WriteElementString ("Memory_totalTime", XmlConvert.ToString (Memory_totalTime));
			writer.WriteElementString ("Labyrinth_totalTime", XmlConvert.ToString (Labyrinth_totalTime));
			writer.WriteElementString ("Labyrinth_level", string.Empty + Labyrinth_level);
			writer.WriteElementString ("Hunt_totalTime", XmlConvert.ToString (hunt_totalTime));
			writer.WriteElementString ("Hunt_level", string.Empty + hunt_level);
			writer.WriteElementString ("SD_CurrentScore", string.Empty + SD_CurrentScore);
			writer.WriteElementString ("ST_CurrentScore", string.Empty + ST_CurrentScore);
			writer.WriteElementString ("Memory_TotalScore", string.Empty + Memory_totalScore);
			writer.WriteElementString ("ST_MyScore", string.Empty + ST_MyScore);
			writer.WriteElementString ("ST_OpponentScore", string.Empty + ST_OpponentScore);
			writer.WriteElementString ("ST_Round", string.Empty + ST_Round);

			writer.WriteElementString ("archery_ShotsLeft", string.Empty + archery_ShotsLeft);
			writer.WriteElementString ("archery_currentScore", string.Empty + archery_currentScore);
			writer.WriteElementString ("hunt_ShotsLeft", string.Empty + hunt_ShotsLeft);
			
			writer.WriteEndElement ();

			writer.WriteEndElement ();
			writer.WriteEndDocument ();
			
			
		}
	}

	/// <summary>
	/// Does nothing when no file exists, leaving every field at its current value. Otherwise it
	/// scans the nodes and, on reaching the start of a section, pulls that section's children with
	/// ReadToFollowing, which only moves forward through the document.
	/// </summary>
	public void LoadXml() {
		if (File.Exists (Application.persistentDataPath + "/" + saveFileName)) {
			using XmlReader reader = XmlReader.Create (Application.persistentDataPath + "/" + saveFileName);

			while (reader.Read ()) {
				// Highscores
				if (reader.HasAttributes && reader.Name == "Score") {
					Games game = getGame (reader.GetAttribute("GameName"));
					// Reads high scores and timers
					if (game != Games.MAX_COUNT && reader.ReadToFollowing ("NumRanks")) {
						int numScores = reader.ReadElementContentAsInt ();
						float[] innerTimers = new float[numScores];
						long[] innerScores = new long[numScores];
						for (int i = 0; i < numScores; i++) {
							if (reader.ReadToFollowing ("GameScore")) {
								innerScores [i] = reader.ReadElementContentAsLong ();
							}
							if (reader.ReadToFollowing ("Timer")) {
								innerTimers [i] = reader.ReadElementContentAsFloat ();
							}
	
						}
						scores [(int)game] = new HighScore (innerScores, innerTimers);
					}
				}

				// Flags
				if (reader.Name == "CheckFlag" && reader.IsStartElement ()) {
					// Reads as many values as the array holds, and a missing entry leaves that
					// array element unchanged.
					for (int i = 0; i < skippable.Length; i++) {
						if (reader.ReadToFollowing ("Skippable")) {
							skippable [i] = reader.ReadElementContentAsBoolean ();
						}
					}
				}

				if (reader.Name == "ContinueFlag" && reader.IsStartElement ()) {
					for (int i = 0; i < hasContinue.Length; i++) {
						if (reader.ReadToFollowing ("HasContinue")) {
							hasContinue [i] = reader.ReadElementContentAsBoolean ();
						}
					}
				}

				if (reader.Name == "SightedFlag" && reader.IsStartElement ()) {
					for (int i = 0; i < visibleBonusFlag.Length; i++) {
						if (reader.ReadToFollowing ("playedOnSighted")) {
							visibleBonusFlag [i] = reader.ReadElementContentAsBoolean ();
						}
					}
				}

				// Element names here must match SaveXml. Money fills slotMoney, and the
				// Hunt_-prefixed elements fill the hunt_ fields.
				if (reader.Name == "SaveInfo" && reader.IsStartElement ()) {
					if (reader.ReadToFollowing ("Money")) {
						slotMoney = reader.ReadElementContentAsLong ();
					}
					if (reader.ReadToFollowing ("ST_Level")) {
						ST_Level = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("SD_Level")) {
						SD_Level = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("ST_TotalTime")) {
						ST_TotalTime = reader.ReadElementContentAsFloat ();
					}
					if (reader.ReadToFollowing ("SD_TotalHits")) {
						SD_TotalHits = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("Archery_level")) {
						Archery_level = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("Archery_totalScore")) {
						Archery_totalScore = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("Memory_level")) {
						Memory_level = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("Memory_numTries")) {
						Memory_numTries = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("Memory_totalTime")) {
						Memory_totalTime = reader.ReadElementContentAsFloat ();
					}
					if (reader.ReadToFollowing ("Labyrinth_totalTime")) {
						Labyrinth_totalTime = reader.ReadElementContentAsFloat ();
					}
					if (reader.ReadToFollowing ("Labyrinth_level")) {
						Labyrinth_level = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("Hunt_totalTime")) {
						hunt_totalTime = reader.ReadElementContentAsFloat ();
					}
					if (reader.ReadToFollowing ("Hunt_level")) {
						hunt_level = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("SD_CurrentScore")) {
						SD_CurrentScore = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("ST_CurrentScore")) {
						ST_CurrentScore = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("Memory_TotalScore")) {
						Memory_totalScore = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("ST_MyScore")) {
						ST_MyScore = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("ST_OpponentScore")) {
						ST_OpponentScore = reader.ReadElementContentAsInt ();
					}
					if (reader.ReadToFollowing ("ST_Round")) {
						ST_Round = reader.ReadElementContentAsInt ();
					}

					if (reader.ReadToFollowing ("archery_ShotsLeft")) {
						archery_ShotsLeft = reader.ReadElementContentAsInt ();
					}					
					if (reader.ReadToFollowing ("archery_currentScore")) {
						archery_currentScore = reader.ReadElementContentAsInt ();
					}					
					if (reader.ReadToFollowing ("hunt_ShotsLeft")) {
						hunt_ShotsLeft = reader.ReadElementContentAsInt ();
					}

				}


			}
			reader.Close ();
		}
	}

	/// <summary>
	/// Matches exactly and case-sensitively against the names SaveXml writes. Any other string,
	/// including null, returns MAX_COUNT.
	/// </summary>
	private Games getGame(string gameName) {
		switch (gameName) {
		case "BLOCKS":
			return Games.BLOCKS;
		case "SLOT_MACHINE":
			return Games.SLOT_MACHINE;
		case "SAMURAI_TOURNAMENT":
			return Games.SAMURAI_TOURNAMENT;
		case "SAMURAI_DOJO":
			return Games.SAMURAI_DOJO;
		case "ARCHERY":
			return Games.ARCHERY;
		case "HUNT":
			return Games.HUNT;
		case "LABYRINTH":
			return Games.LABYRINTH;
		case "MEMORY":
			return Games.MEMORY;
		default:
			return Games.MAX_COUNT;
		}

	}

}
