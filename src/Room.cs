/*
 * Holds one labyrinth cell: its id, grid position, links to four neighbouring rooms, door flags
 * and renderers, and a music level with a volume derived from it. Neighbour links are plain
 * references set from outside, so each connection needs both rooms assigned; OpenPassages counts
 * them and returnRoomString prints them.
 */
using UnityEngine;

public class Room {
	//Is the room ever instantiated before
	public bool instantiatedNorth = false;
	public bool instantiatedSouth = false;
	public bool instantiatedWest = false;
	public bool instantiatedEast = false;

	//Doors, if they were never instantiated these would all be null
	public SpriteRenderer NorthDoor;
	public SpriteRenderer SouthDoor;
	public SpriteRenderer WestDoor;
	public SpriteRenderer EastDoor;

	//Bool to check if there are doors
	public bool hasNorth = false;
	public bool hasEast = false;
	public bool hasSouth = false;
	public bool hasWest = false;
	
	private int roomIdentifyer;
	private float X;
	private float Y;
	private Room north;
	private Room west;
	private Room south;
	private Room east;
	private bool exit = false;
	private float musicVolumeInRoom;
	private int musicLevelInRoom;


	#region Constructors
	//Constructors
	public Room(int _roomIdentifyer){
		roomIdentifyer = _roomIdentifyer;
	}

	public Room(int _roomIdentifyer, Vector2 position){
		roomIdentifyer = _roomIdentifyer;
		Position = position;
	}

	public Room(int _roomIdentifyer, float _musicInRoomVolume){
		roomIdentifyer = _roomIdentifyer;
		musicVolumeInRoom = _musicInRoomVolume;
	}

	/// <summary>
	/// Volume is (level + 1) / (steps + 1) in float math; for example, level 1 with steps 15 gives
	/// 2/16 = 0.125, and level 14 with steps 14 gives 1.
	/// </summary>
	public Room(int _roomIdentifyer, int _musicLevelInRoom, int _generationSteps){
		roomIdentifyer = _roomIdentifyer;
		musicLevelInRoom = _musicLevelInRoom;
		musicVolumeInRoom = (1f / (_generationSteps + 1)) * (musicLevelInRoom + 1);
	}
	#endregion

	#region Properties
	public int RoomIdentifyer {
		get {
			return roomIdentifyer;
		}
	}

	/// <summary>
	/// X and Y are stored separately, and the getter builds a new Vector2 each call, so changing
	/// the returned value does not move the room.
	/// </summary>
	public Vector2 Position {
		get {
			return new Vector2 (X, Y);
		}
		set {
			X = value.x;
			Y = value.y;
		}
	}

	public Room North {
		get {
			return north;
		}
		set {
			north = value;
		}
	}
	public Room West {
		get {
			return west;
		}
		set {
			west = value;
		}
	}
	public Room South {
		get {
			return south;
		}
		set {
			south = value;
		}
	}

	public Room East {
		get {
			return east;
		}
		set {
			east = value;
		}
	}

	public bool isExit {
		get {
			return exit;
		}
		set {
			exit = value;
		}
	}

	public float MusicVolumeInRoom {
		get {
			return musicVolumeInRoom;
		}
		set {
			musicVolumeInRoom = value;
		}
	}

	public int MusicLevelInRoom {
		get {
			return musicLevelInRoom;
		}
		set {
			musicLevelInRoom = value;
		}
	}

	/// <summary>
	/// Counts the non-null neighbour links, from 0 to 4; the has* door flags play no part.
	/// </summary>
	public int OpenPassages {
			get{
			int temp = 0;
			if (north != null) {
				temp++;
			}
			if (east != null) {
				temp++;
			}
			if (south != null) {
				temp++;
			}
			if (west != null) {
				temp++;
			}
			return temp;
			}
	}
	#endregion

	#region HelperMethods
	/// <summary>
	/// Builds a debug line such as "ID: 3, N: 2, W: Null, S: Null, E: Null, Volume: 0.5", naming
	/// neighbours by id in N, W, S, E order.
	/// </summary>
	public string returnRoomString(){
		string returnString = string.Empty;

		returnString += "ID: " + roomIdentifyer + ", ";

		if (north != null) {
			returnString += "N: " + north.RoomIdentifyer + ", ";
		} else {
			returnString += "N: Null, ";
		}

		if (west != null) {
			returnString += "W: " + west.RoomIdentifyer + ", ";
		} else {
			returnString += "W: Null, ";
		}

		if (south != null) {
			returnString += "S: " + south.RoomIdentifyer + ", ";
		} else {
			returnString += "S: Null, ";
		}

		if (east != null) {
			returnString += "E: " + east.RoomIdentifyer + ", ";
		} else {
			returnString += "E: Null, ";
		}

		returnString += "Volume: " + musicVolumeInRoom;

		return returnString;
	}
	#endregion
}
