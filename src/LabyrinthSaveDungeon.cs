/*
 * Saves the labyrinth to an XML file in the persistent data folder and reads it back.
 * SaveLabyrinth writes the player's cell, the egg position and one Room element per non-null cell,
 * then records in SaveLoadManager that the labyrinth can be continued. LoadLabyrinth rebuilds Room
 * objects into a new 11×11 grid and sets the generator's starting cell. It restores the sides only
 * as hasNorth..hasWest flags and does not link the rooms to each other.
 */
using UnityEngine;
using System.Xml;

public class LabyrinthSaveDungeon : MonoBehaviour {

	public string saveFileName = "AudioHubLabyrinth.xml";

	//Gets back the room the player was in
	public RandomGeneratorScript generator;

	private XmlWriterSettings xmlWriterSettings = new XmlWriterSettings () {
		Indent = true,
		IndentChars = "\t",
		NewLineOnAttributes = false,
	};

	//Keeps every room with its doors, the player's room and the egg position
	public void SaveLabyrinth(Room[,] labyrinth, int x, int y, Vector3 eggPosition){
		// Create replaces any earlier save. The using block closes the file before the continue
		// flag is recorded, so an exception while writing leaves hasContinue as it was.
		using (XmlWriter writer = XmlWriter.Create(Application.persistentDataPath + "/" + saveFileName, xmlWriterSettings))
		{
			writer.WriteStartDocument ();
			writer.WriteStartElement ("Labyrinth");

			writer.WriteStartElement ("Player");
			writer.WriteAttributeString ("X", XmlConvert.ToString (x));
			writer.WriteAttributeString ("Y", XmlConvert.ToString (y));
			writer.WriteEndElement ();

			writer.WriteStartElement ("Egg");
			// XmlConvert writes floats culture-invariantly, so a device locale that uses decimal
			// commas still produces text that XmlConvert.ToSingle reads back.
			writer.WriteAttributeString ("X", XmlConvert.ToString (eggPosition.x));
			writer.WriteAttributeString ("Y", XmlConvert.ToString (eggPosition.y));
			writer.WriteAttributeString ("Z", XmlConvert.ToString (eggPosition.z));
			writer.WriteEndElement ();

			for (int i = 0; i < labyrinth.GetLength (0); i++) {
				for (int j = 0; j < labyrinth.GetLength (1); j++) {
					Room room = labyrinth [i, j];
					if (room == null) {
						continue;
					}
					writer.WriteStartElement ("Room");
					// X and Y are the array indices i and j, not room.Position. Loading uses them
					// both as the array index and as the new room's position.
					writer.WriteAttributeString ("ID", XmlConvert.ToString (room.RoomIdentifyer));
					writer.WriteAttributeString ("X", XmlConvert.ToString (i));
					writer.WriteAttributeString ("Y", XmlConvert.ToString (j));
					writer.WriteAttributeString ("MusicLevel", XmlConvert.ToString (room.MusicLevelInRoom));
					writer.WriteAttributeString ("MusicVolume", XmlConvert.ToString (room.MusicVolumeInRoom));
					// Only whether a neighbour exists is stored, not which room it is. A neighbour
					// is assumed to be the adjacent cell when reading back.
					writer.WriteAttributeString ("North", XmlConvert.ToString (room.North != null));
					writer.WriteAttributeString ("East", XmlConvert.ToString (room.East != null));
					writer.WriteAttributeString ("South", XmlConvert.ToString (room.South != null));
					writer.WriteAttributeString ("West", XmlConvert.ToString (room.West != null));
					writer.WriteEndElement ();
				}
			}

			writer.WriteEndElement ();
			writer.WriteEndDocument ();
		}

		//A saved labyrinth can be continued
		HighScore highScore = SaveLoadManager.LoadScore (SaveLoadManager.Games.LABYRINTH);
		SaveLoadManager._instance.hasContinue [(int)SaveLoadManager.Games.LABYRINTH] = true;
		SaveLoadManager.SaveGame (SaveLoadManager.Games.LABYRINTH, highScore);
	}

	//Reads the rooms back with their doors in hasNorth, hasEast, hasSouth and hasWest
	public Room[,] LoadLabyrinth(){
		// The size is fixed, so a save whose X or Y lies outside 0..10 throws
		// IndexOutOfRangeException. Cells without a Room element stay null.
		Room[,] labyrinth = new Room[11, 11];
		// A missing save file makes XmlReader.Create throw, so a save must exist before this is
		// called.
		using (XmlReader reader = XmlReader.Create (Application.persistentDataPath + "/" + saveFileName))
		{
			while (reader.Read ()) {
				// End tags, whitespace and the declaration are passed over. The Labyrinth and Egg
				// elements match neither name below and are ignored too.
				if (reader.NodeType != XmlNodeType.Element) {
					continue;
				}
				if (reader.Name == "Player") {
					generator.startingRoomX = XmlConvert.ToInt32 (reader.GetAttribute ("X"));
					generator.startingRoomY = XmlConvert.ToInt32 (reader.GetAttribute ("Y"));
				} else if (reader.Name == "Room") {
					// GetAttribute gives null for a missing attribute, and XmlConvert.ToInt32 then
					// throws, so every attribute written by SaveLabyrinth must be present.
					int x = XmlConvert.ToInt32 (reader.GetAttribute ("X"));
					int y = XmlConvert.ToInt32 (reader.GetAttribute ("Y"));
					Room room = new Room (XmlConvert.ToInt32 (reader.GetAttribute ("ID")), new Vector2 (x, y));
					room.MusicLevelInRoom = XmlConvert.ToInt32 (reader.GetAttribute ("MusicLevel"));
					room.MusicVolumeInRoom = XmlConvert.ToSingle (reader.GetAttribute ("MusicVolume"));
					room.hasNorth = XmlConvert.ToBoolean (reader.GetAttribute ("North"));
					room.hasEast = XmlConvert.ToBoolean (reader.GetAttribute ("East"));
					room.hasSouth = XmlConvert.ToBoolean (reader.GetAttribute ("South"));
					room.hasWest = XmlConvert.ToBoolean (reader.GetAttribute ("West"));
					labyrinth [x, y] = room;
				}
			}
		}
		return labyrinth;
	}
}
