/*
 * Holds the game's settings in one static Settings object and stores part of it in an XML file in
 * the persistent data folder. LoadSettings replaces the object with defaults and sets isPC from
 * the running platform. If the file exists, it also clears firstTimePlaying and restores the saved
 * fields. SaveSettings writes the five volumes, four flags and the donation amount. state,
 * numPlayer, firstTapPosition and the other unsaved fields return to their defaults on every load.
 */
using UnityEngine;
using System.IO;
using System.Xml;

public static class SettingsManager {

	public enum GameState {
		FRONT,
		MAIN_MENU,
		NEW_GAME,
		CONTINUE,
		TUTORIAL,
		NEW_GAME_FROM_TUTORIAL,
		HIGH_SCORE
	}

	/// <summary>
	/// The values index the volumes array directly. COUNT is the array length, used to bound the
	/// save loop, and is not a volume itself.
	/// </summary>
	public enum VolumeType {
		VOICE = 0,
		SFX = 1,
		MUSIC = 2,
		AMBIENCE = 3,
		LOCATION = 4,
		COUNT = 5
	}

	public class Settings {
		/// <summary>
		/// Every volume starts at full (1) until a saved value overrides it.
		/// </summary>
		private float[] volumes = { 1f, 1f, 1f, 1f, 1f };

		public GameState state = GameState.FRONT;
		public bool isPC = true;
		public bool firstTimePlaying = true;
		public bool isSighted = false;
		public bool isVibrationOff = false;
		public bool borderSoundOn = true;
		public bool isSettingsScreen = false;
		public bool visible = false;
		public int numPlayer = 1;
		public float donateAmount = 0;
		public Vector2 firstTapPosition;

		public float getVolume(VolumeType type) {
			return volumes[(int)type];
		}

		public void SetVolume(float volume, VolumeType type) {
			volumes[(int)type] = volume;
		}
	}

	public static Settings settings = new Settings();

	public static float minTapRadius = 100f;

	public static string settingsFileName = "AudioHubSettings.xml";

	private static XmlWriterSettings xmlWriterSettings = new XmlWriterSettings () {
		Indent = true,
		IndentChars = "\t",
		NewLineOnAttributes = false,
	};

	private static string FilePath() {
		return Application.persistentDataPath + "/" + settingsFileName;
	}

	public static void SaveSettings() {
		using (XmlWriter writer = XmlWriter.Create(FilePath(), xmlWriterSettings))
		{
			writer.WriteStartDocument ();
			writer.WriteStartElement ("Settings");
			// Volumes are written in VolumeType order with no type name. LoadSettings assigns them
			// by position, so reordering the enum changes which saved volume goes where.
			for (int i = 0; i < (int)VolumeType.COUNT; i++) {
				writer.WriteElementString ("Volume", XmlConvert.ToString (settings.getVolume ((VolumeType)i)));
			}
			writer.WriteElementString ("IsSighted", XmlConvert.ToString (settings.isSighted));
			writer.WriteElementString ("IsVibrationOff", XmlConvert.ToString (settings.isVibrationOff));
			writer.WriteElementString ("BorderSoundOn", XmlConvert.ToString (settings.borderSoundOn));
			writer.WriteElementString ("Visible", XmlConvert.ToString (settings.visible));
			writer.WriteElementString ("DonateAmount", XmlConvert.ToString (settings.donateAmount));
			writer.WriteEndElement ();
			writer.WriteEndDocument ();
		}
	}

	public static void LoadSettings() {
		settings = new Settings ();
		// isPC is set before the file check, so a first run with no file still gets it.
		settings.isPC = Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer;
		if (!File.Exists (FilePath ())) {
			return;
		}
		settings.firstTimePlaying = false;
		using (XmlReader reader = XmlReader.Create (FilePath ()))
		{
			int volumeIndex = 0;
			while (!reader.EOF) {
				// IsStartElement moves past whitespace to the next tag. The Settings root and
				// anything that is not a start tag is stepped over with Read. The
				// ReadElementContentAs calls and Skip below each move past their element; without
				// Skip, an unknown element would never be consumed and the loop would not end.
				if (!reader.IsStartElement () || reader.Name == "Settings") {
					reader.Read ();
					continue;
				}
				switch (reader.Name) {
				case "Volume":
					// volumeIndex counts Volume elements in file order. For example, the third one
					// becomes MUSIC. A sixth Volume element would index past the array and throw.
					settings.SetVolume (reader.ReadElementContentAsFloat (), (VolumeType)volumeIndex++);
					break;
				case "IsSighted":
					settings.isSighted = reader.ReadElementContentAsBoolean ();
					break;
				case "IsVibrationOff":
					settings.isVibrationOff = reader.ReadElementContentAsBoolean ();
					break;
				case "BorderSoundOn":
					settings.borderSoundOn = reader.ReadElementContentAsBoolean ();
					break;
				case "Visible":
					settings.visible = reader.ReadElementContentAsBoolean ();
					break;
				case "DonateAmount":
					settings.donateAmount = reader.ReadElementContentAsFloat ();
					break;
				default:
					reader.Skip ();
					break;
				}
			}
		}
	}
}
