/*
 * Builds an 11x11 grid of linked Room objects and draws it through LabyrinthPaintScript, either
 * generated randomly or restored from LabyrinthSaveDungeon. Generation retries a random walk of
 * generationSteps moves from the center cell (5,5) on an int grid until one finishes, records it
 * as N/E/S/W letters, turns those into rooms whose MusicLevelInRoom falls toward 1 along the path,
 * then adds side branches one level lower. All steps share the instance fields, which reset()
 * clears before each build, and paintScript is only found in Start, so building must come after
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using rnd=UnityEngine.Random;




public class RandomGeneratorScript : MonoBehaviour {

	private int generationTries=0;
	/// <summary>
	/// Scratch grid for the random walk: 0 marks an unvisited cell, and a visited cell holds the
	/// step number that reached it, with the center holding 1.
	/// </summary>
	private int[,] array = new int[11, 11];
	private int currentX = 5;
	private int currentY = 5;
	/// <summary>
	/// Loop flags for generateLabyrinth: generate stays true until one walk completes all its
	/// steps, and fillUp stays true until fillOutLabyrinth decides to stop.
	/// </summary>
	private bool generate = true;
	private bool fillUp = true;
	/// <summary>
	/// Walk length, which also sets the music levels: with the default 14, the center and the first
	/// path room get level 14 and the walk's last room gets level 1.
	/// </summary>
	private int generationSteps = 14;

	//create string to see if the proceduallyGeneratedLabyrinthWorks
	private string roomString = string.Empty;

	//Create Labyrinth Array
	private Room[,] labyrinthArray = new Room[11, 11];
	private int fillUpTries = 0;

	//Set to make sure a returned room doesn't already exist yet
	private int roomIdentifyerTemp = 0;
	/// <summary>
	/// Set this only before building, because createRoomArray, the fill passes and the level checks
	/// all read the current value.
	/// </summary>
	public int GenerationSteps {
		get {
			return generationSteps;
		}
		set {
			generationSteps = value;
		}
	}

	//Get Painter Script
	private LabyrinthPaintScript paintScript;

	//Variable for the labyrinthmanager
	public Labyrinth labyrinthManager;

	#region starting
	/// <summary>
	/// Looks the painter up by GameObject name; the generate, load and paint methods all use
	/// paintScript, so Start must have run before any of them.
	/// </summary>
	void Start(){
		paintScript = GameObject.Find("LabyrinthPaintScriptObject").GetComponent<LabyrinthPaintScript>();
	}

	/// <summary>
	/// Runs the whole build: clear state, repeat walks until one succeeds, turn its letters into
	/// rooms, add branches until enough level-1 rooms exist or five passes have run, then paint and
	/// give labyrinthManager the center (5,5) as the end position.
	/// </summary>
	public void generateLabyrinth(){
		//Calls the procedual labyrinth generator function
		reset ();
		// A failed walk leaves generate true, so this loop keeps retrying with a fresh grid until
		// one walk completes.
		while (generate) {
		proceduallyGenerateLabyrinth ();
		}
		labyrinthArray = createRoomArray(roomString);
		// fillOutLabyrinth clears fillUp itself, once more than three level-1 rooms exist or after
		// its fifth pass.
		while(fillUp){
			labyrinthArray = fillOutLabyrinth(labyrinthArray);
		}
		paintScript.paintLabyrinth(labyrinthArray);
		// Runs after paintLabyrinth, so the center cell's colour is set last.
		paintScript.paintRoomYellow(5,5);
		labyrinthManager.endPosition = new Vector2(5f, 5f);
	}

	#region saveload
	public LabyrinthSaveDungeon labyrinthSave;
	public int startingRoomX;
	public int startingRoomY;

	/// <summary>
	/// Rebuilds a saved labyrinth instead of generating one; the neighbour links between rooms are
	/// rebuilt below from each room's has* door flags.
	/// </summary>
	public void LoadLabyrinth () {
		isTutorial = false;
		reset ();

		labyrinthArray = labyrinthSave.LoadLabyrinth ();

		//Redo Doors
		for(int i = 0; i < labyrinthArray.GetLength(0); i++){
			for(int j = 0; j < labyrinthArray.GetLength(1); j++){

				// North is j+1 and East is i+1, as in createRoomArray, and each flag sets the
				// links on both rooms. A flag must point at a stored room inside the grid: hasWest
				// on column 0, or any flag toward an empty cell, makes the index or the property
				// access fail.
				if (labyrinthArray[i,j] != null) {
					if (labyrinthArray[i,j].hasNorth) {
						labyrinthArray [i,j+1].South = labyrinthArray[i,j];
						labyrinthArray[i,j].North = labyrinthArray [i,j+1];
					}
					if (labyrinthArray[i,j].hasWest) {
						labyrinthArray [i-1,j].East = labyrinthArray[i,j];
						labyrinthArray[i,j].West = labyrinthArray [i-1,j];
					}
					if (labyrinthArray[i,j].hasEast) {
						labyrinthArray [i+1,j].West = labyrinthArray[i,j];
						labyrinthArray[i,j].East = labyrinthArray [i+1,j];
					}
					if (labyrinthArray[i,j].hasSouth) {
						labyrinthArray [i,j-1].North = labyrinthArray[i,j];
						labyrinthArray[i,j].South = labyrinthArray [i,j-1];
					}
				}
			}
		}

		paintScript.paintLabyrinth(labyrinthArray);
		// The center is flagged as the exit here, just as createRoomArray does for a generated
		// grid.
		labyrinthArray[5,5].isExit = true;
		paintScript.paintRoomYellow(5,5);

		labyrinthManager.endPosition = new Vector2(5f, 5f);
		// startingRoomX and startingRoomY must already hold the start cell when this runs.
		labyrinthManager.currentRoom = labyrinthArray[startingRoomX, startingRoomY];
	}

	/// <summary>
	/// Uses the same startingRoomX and startingRoomY cell as LoadStartingRoom, so that cell must
	/// hold a room.
	/// </summary>
	public void PaintStartRoom() {
		paintScript.paintRoomRed (labyrinthArray [startingRoomX, startingRoomY]);
	}

	/// <summary>
	/// Passes the current grid, the given coordinates and the egg position on to labyrinthSave.
	/// </summary>
	public void SaveLabyrinth ( int x, int y, Vector3 eggPosition) {
		labyrinthSave.SaveLabyrinth (labyrinthArray, x, y, eggPosition);
	}
	#endregion

	#region TUTORIAL
	public bool isTutorial = false;

	//Showcase
	private static Dictionary<string, int> showcase;
	/// <summary>
	/// Builds a fixed straight corridor from (5,5) to (9,5) and runs no fill passes. With the
	/// default steps the rooms have levels 14, 14, 13, 12 and 11, so none has level 1, and
	/// getTutorialStartingRoom returns the center room.
	/// </summary>
	public void generateTutorialLabyrinth(){
		reset ();
		labyrinthArray = createRoomArray("EEEE");
		paintScript.paintLabyrinth(labyrinthArray);
		isTutorial = true;
	}
	public Room getTutorialStartingRoom(){
		return labyrinthArray [5, 5];
	}

	#endregion

	#endregion

	#region HelperMethods

	//Labyrinthcreation function for every start
	private void reset(){
		// Clears every field a build depends on, including fresh grids, so a new generate,
		// tutorial or load starts at the center with no leftover rooms or flags.
		generate = true;
		fillUp = true;
		generationTries = 0;
		fillUpTries = 0;
		roomIdentifyerTemp = 0;
		roomString = string.Empty;
		labyrinthArray = new Room[11, 11];
		array = new int[11, 11];
		currentX = 5;
		currentY = 5;
	}

    public Room[,] getLabyrinth(){
        return labyrinthArray;
    }

	public Room LoadStartingRoom () {
		return labyrinthArray [startingRoomX, startingRoomY];
	}

	/// <summary>
	/// Picks uniformly among the level-1 rooms, since the int Range excludes its upper bound. It
	/// needs at least one such room: with an empty list Range(0,0) returns 0 and the index is out
	/// of range.
	/// </summary>
	public Room getRandomStartingRoom(){
		List<Room> rooms = checkStartingPoints (labyrinthArray);
		return rooms [rnd.Range (0, rooms.Count)];
	}

	#endregion

	#region ProceduallyGenerateLabyrinth
	/// <summary>
	/// One attempt at the main path. It stops at the first dead end, counts the failure and leaves
	/// generate true; only a walk that makes all generationSteps moves clears generate. roomString
	/// and the grid start fresh on each attempt.
	/// </summary>
	private void proceduallyGenerateLabyrinth(){
		isTutorial = false;
		roomString = string.Empty;
		//Setting up labyrinth creation
		array = new int[11,11];
		bool wasError = false;
		// Marks the start cell as visited, so checkHowManyAdjacentRooms treats it as occupied.
		array [5, 5] = 1;

		//Init current x and y for the labyrinth creation beginning at (5,5)
		currentX = 5;
		currentY = 5;

		//Loop for 14 steps that has to be made
		for (int i = 1; i <= generationSteps; i++) {
			//Check how many Adjacent rooms are free
			Neighbours neighbour = checkHowManyAdjacentRooms (currentX, currentY);
			// The Neighbours flags are true for blocked sides, and a Direction.None result is
			// handled as a dead end.
			Direction nextDirection = neighbour.getRandomFreeAdjacentDirection ();

			// North raises Y and South lowers it, the same convention createRoomArray and the fill
			// passes use.
			switch (nextDirection) {
			case Direction.North:
				roomString += "N";
				currentY += 1;
				break;
			case Direction.East:
				roomString += "E";
				currentX += 1;
				break;
			case Direction.South:
				roomString += "S";
				currentY -= 1;
				break;
			case Direction.West:
				roomString += "W";
				currentX -= 1;
				break;
			case Direction.None:
				roomString += "0";
				wasError = true;
				break;
			}

			// Stamps the step number on the new cell so that later steps see it as occupied.
			array [currentX, currentY] = i;

			if (wasError) {
				generationTries += 1; 
					break;
			} else {
				if(i == generationSteps){
					generate = false;
				}
			}
		}
	}

	//Check how many adjacent rooms are free
	private Neighbours checkHowManyAdjacentRooms(int i, int j){
		// A side is flagged when its cell is already visited or lies beyond the 0 to 10 edge. The
		// bounds checks come first, so i±1 and j±1 are only read inside the grid; for example, at
		// (10,3) East is flagged without reading array[11,3].
		Neighbours neighbour = new Neighbours ();
		//Check for walls
		//Check West

		if (i > 0) {
			if (array [i - 1, j] >= 1) {
				neighbour.West = true;
			}
		} else {
			neighbour.West = true;
		}

		//Check East
		if (i < 10) {
			if (array [i + 1, j] >= 1) {
				neighbour.East = true;
			}
		} else {
			neighbour.East = true;
		}

		//Check South
		if (j > 0) {
			if (array [i, j - 1] >= 1) {
				neighbour.South = true;
			}
		} else {
			neighbour.South = true;
		}

		//Check North
		if (j < 10) {
			if (array [i, j + 1] >= 1) {
				neighbour.North = true;
			}
		} else {
			neighbour.North = true;
		}

		return neighbour;
	}

	/// <summary>
	/// Same test on a Room grid, where any non-null cell counts as taken; the fill passes use it to
	/// find empty in-range cells for branches.
	/// </summary>
	private Neighbours checkHowManyAdjacentRooms(Room[,] labyrinth, int X, int Y){
		Neighbours neighbour = new Neighbours ();

		//Check West
		if (X > 0) {
			if (labyrinth [X - 1, Y] != null) {
				neighbour.West = true;
			}
		} else {
			neighbour.West = true;
		}

		//Check East
		if (X < 10) {
			if (labyrinth [X + 1, Y] != null) {
				neighbour.East = true;
			}
		} else {
			neighbour.East = true;
		}

		//Check South
		if (Y > 0) {
			if (labyrinth [X, Y - 1] != null) {
				neighbour.South = true;
			}
		} else {
			neighbour.South = true;
		}

		//Check North
		if (Y < 10) {
			if (labyrinth [X, Y + 1] != null) {
				neighbour.North = true;
			}
		} else {
			neighbour.North = true;
		}

		return neighbour;
	}
	#endregion


	#region CreateLabyrinth
	//Create the Room Array
	/*	Works with strings. Just pass a string for example:
	 * 
	 * 	EENNNSWWWSSENEEEEEEENNWWNNNNWWWSWWWW
	 *  NEEESESSSENWSSWSEENNNWNENSEEEEEEESWWSEE
	 * 
	 */
	private Room[,] createRoomArray(string labyrinthString){
		//Create Empty 11x11 2D Array
		Room[,] roomArray = new Room[11, 11];

		//Set the start room to the middle of the grid
		//Set the first room
		Room room = new Room(0, generationSteps, generationSteps); //setting the first room Identifyer to 0.
		//first room is also an exit
		room.isExit = true;
		// The center gets level generationSteps, and because the constructor is given
		// generationSteps rather than generationSteps + 1, its volume is (1/15)*15 = 1 with the
		// default 14.
		room.Position = new Vector2 (5, 5);
		roomArray [5, 5] = room; //First Room

		//Setting the first current x and y at (5,5)
		int currentX = 5;
		int currentY = 5;

		//Go over every path and set the rooms and their identifieres
		for(int i = 0; i < labyrinthString.Length; i++){
			// Letter i creates room id i+1 with level generationSteps - i, so with 14 steps the
			// levels run 14, 13, ... 1 and only the last room on the path has level 1. Characters
			// other than N, E, S and W add nothing, and each case links both rooms.
			switch (labyrinthString.Substring(i,1)) {
			case "N":
				currentY += 1;
				// Volume uses generationSteps + 1 as its scale: with 14 steps, i = 0 gives level
				// 14 and volume 15/16 = 0.9375.
				roomArray [currentX, currentY] = new Room (i + 1, (generationSteps - i), (generationSteps + 1));
				roomArray [currentX, currentY].Position = new Vector2 (currentX, currentY);
				roomArray [currentX, currentY - 1].North = roomArray[currentX, currentY];
				roomArray [currentX, currentY].South = roomArray[currentX, currentY-1];
				break;
				#region E-case
			case "E":
				currentX += 1;
				roomArray [currentX, currentY] = new Room (i+1, generationSteps-i, (generationSteps + 1));
				roomArray [currentX, currentY].Position = new Vector2 (currentX, currentY);
				roomArray [currentX - 1, currentY].East = roomArray[currentX, currentY];
				roomArray [currentX, currentY].West = roomArray[currentX-1, currentY];
				break;
				#endregion
				#region S-case
			case "S":
				currentY -= 1;
				roomArray [currentX, currentY] = new Room (i + 1, (generationSteps - i), (generationSteps + 1));
				roomArray [currentX, currentY].Position = new Vector2 (currentX, currentY);
				roomArray [currentX, currentY+1].South = roomArray[currentX, currentY];
				roomArray [currentX, currentY].North = roomArray[currentX, currentY+1];
				break;
				#endregion
				#region W-case
			case "W":
				currentX -= 1;
				roomArray [currentX, currentY] = new Room (i + 1, (generationSteps - i), (generationSteps + 1));
				roomArray [currentX, currentY].Position = new Vector2 (currentX, currentY);
				roomArray [currentX + 1, currentY].West = roomArray[currentX, currentY];
				roomArray [currentX, currentY].East = roomArray[currentX+1, currentY];
				break;
				#endregion
			}
		}
		return roomArray;
	}
	#endregion

	#region FillOutLabyrinth
	private Room[,] fillOutLabyrinth(Room[,] labyrinth){
		
		// One fill pass: two sweeps in opposite orders, each giving every room above level 1 a
		// chance to add one neighbour one level lower. New ids restart at generationSteps + 1 on
		// each pass.
		roomIdentifyerTemp = generationSteps + 1;
		//Go over every path and check for 
		labyrinth = fillFromLowerRight(labyrinth);
		labyrinth = fillFromUpperLeft(labyrinth);
		fillUpTries++;

		// Stops once more than three level-1 rooms exist, which leaves getRandomStartingRoom at
		// least four choices, or after the fifth pass whatever the count.
		if (checkStartingPoints (labyrinth).Count > 3 || fillUpTries >= 5) {
			fillUp = false;
		}
		return labyrinth;
	}

	/// <summary>
	/// Sweeps from (10,10) down to (0,0). A room added to the West or South lies later in this
	/// order, so it is visited in the same sweep and can extend the branch; rooms added North or
	/// East wait for the next sweep.
	/// </summary>
	private Room[,] fillFromLowerRight(Room[,] labyrinth){
		for (int i = labyrinth.GetUpperBound (0); i >= 0; i--) {
			for (int j = labyrinth.GetUpperBound (1); j >= 0; j--) {
				if (labyrinth [i, j] != null) {
					// Level-1 rooms never add neighbours, so these passes never create a level
					// below 1.
					if (labyrinth [i, j].MusicLevelInRoom > 1) {
						// roomIdentifyerTemp advances after this switch whether or not a room was
						// added, so the ids of added rooms can skip numbers.
						switch (checkHowManyAdjacentRooms (labyrinth, i, j).getRandomFreeAdjacentDirection ()) {
						//Set North room free and attach to current room
						case Direction.North:
							// The new room takes the parent's level minus one on the same volume
							// scale as path rooms; for example, a level-3 parent gives level 2 and
							// volume 3/16.
							labyrinth [i, j + 1] = new Room (roomIdentifyerTemp, labyrinth [i, j].MusicLevelInRoom - 1, (generationSteps + 1));
							labyrinth [i, j + 1].Position = new Vector2 (i, j + 1);
							labyrinth [i, j].North = labyrinth [i, j + 1];
							labyrinth [i, j + 1].South = labyrinth [i, j];
							break;

						//Set East room free and attach to current room
						case Direction.East:
							labyrinth [i + 1, j] = new Room (roomIdentifyerTemp, labyrinth [i, j].MusicLevelInRoom - 1, (generationSteps + 1));
							labyrinth [i + 1, j].Position = new Vector2 (i + 1, j);
							labyrinth [i, j].East = labyrinth [i + 1, j];
							labyrinth [i + 1, j].West = labyrinth [i, j];
							break;

						//Set South room free and attach to current room
						case Direction.South:
							labyrinth [i, j - 1] = new Room (roomIdentifyerTemp, labyrinth [i, j].MusicLevelInRoom - 1, (generationSteps + 1));
							labyrinth [i, j - 1].Position = new Vector2 (i, j - 1);
							labyrinth [i, j].South = labyrinth [i, j - 1];
							labyrinth [i, j - 1].North = labyrinth [i, j];
							break;

						//Set West room free and attach to current room
						case Direction.West:
							labyrinth [i - 1, j] = new Room (roomIdentifyerTemp, labyrinth [i, j].MusicLevelInRoom - 1, (generationSteps + 1));
							labyrinth [i - 1, j].Position = new Vector2 (i - 1, j);
							labyrinth [i, j].West = labyrinth [i - 1, j];
							labyrinth [i - 1, j].East = labyrinth [i, j];
							break;
						case Direction.None:
							break;
						}
						//Set Room identifyer
						roomIdentifyerTemp++;
					}
				}
			}
		}
		return labyrinth;
	}
		
	/// <summary>
	/// Mirror sweep from (0,0) to (10,10): rooms added North or East lie ahead in this order and
	/// are visited again in the same sweep.
	/// </summary>
	private Room[,] fillFromUpperLeft(Room[,] labyrinth){
		for (int i = 0; i <= labyrinth.GetUpperBound (0); i++) {
			for (int j = 0; j <= labyrinth.GetUpperBound (1); j++) {
				if (labyrinth [i, j] != null) {
					if (labyrinth [i, j].MusicLevelInRoom > 1) {
						switch (checkHowManyAdjacentRooms (labyrinth, i, j).getRandomFreeAdjacentDirection ()) {
						case Direction.North:
							labyrinth [i, j + 1] = new Room (roomIdentifyerTemp, labyrinth [i, j].MusicLevelInRoom - 1, (generationSteps) + 1);
							labyrinth [i, j + 1].Position = new Vector2 (i, j + 1);
							labyrinth [i, j].North = labyrinth [i, j + 1];
							labyrinth [i, j + 1].South = labyrinth [i, j];
							break;
						case Direction.East:
							labyrinth [i + 1, j] = new Room (roomIdentifyerTemp, labyrinth [i, j].MusicLevelInRoom - 1, (generationSteps + 1));
							labyrinth [i + 1, j].Position = new Vector2 (i + 1, j);
							labyrinth [i, j].East = labyrinth [i + 1, j];
							labyrinth [i + 1, j].West = labyrinth [i, j];
							break;
						case Direction.South:
							labyrinth [i, j - 1] = new Room (roomIdentifyerTemp, labyrinth [i, j].MusicLevelInRoom - 1, (generationSteps + 1));
							labyrinth [i, j - 1].Position = new Vector2 (i, j - 1);
							labyrinth [i, j].South = labyrinth [i, j - 1];
							labyrinth [i, j - 1].North = labyrinth [i, j];
							break;
						case Direction.West:
							labyrinth [i - 1, j] = new Room (roomIdentifyerTemp, labyrinth [i, j].MusicLevelInRoom - 1, (generationSteps + 1));
							labyrinth [i - 1, j].Position = new Vector2 (i - 1, j);
							labyrinth [i, j].West = labyrinth [i - 1, j];
							labyrinth [i - 1, j].East = labyrinth [i, j];
							break;
						case Direction.None:
							break;
						}
						//Set Room identifyer
						roomIdentifyerTemp++;
					}
				}
			}
		}
		return labyrinth;
	}
	#endregion

	#region DebugRegion

	#region StartingPoints
	//Check Startingpoints
	public List<Room> checkStartingPoints(Room[,] labyrinth){
		// Collects the level-1 rooms, which are the ends of the path and of the branches, in the
		// order of a scan from (10,10) down.
		List<Room> temp = new List<Room> ();
		for (int i = labyrinth.GetUpperBound (0); i >= 0; i--) {
			for (int j = labyrinth.GetUpperBound (1); j >= 0; j--) {
				if (labyrinth [i, j] != null) {
					if (labyrinth [i, j].MusicLevelInRoom == 1) {
						temp.Add(labyrinth[i,j]);
					}
				}
			}
		}
		return temp;
	}

	//Paint Startingpoints
	public void paintStartingPoints(Room[,] labyrinth){
		for (int i = labyrinth.GetUpperBound (0); i >= 0; i--) {
			for (int j = labyrinth.GetUpperBound (1); j >= 0; j--) {
				if (labyrinth [i, j] != null) {
					if (labyrinth [i, j].MusicLevelInRoom == 1) {
					}
				}
			}
		}
	}
	#endregion

	#region InvalidPoints
	//Check Invalidpoints
	public List<Room> checkInvalidPoints(Room[,] labyrinth){
		// Collects rooms whose level lies outside the range 1 to generationSteps + 1.
		List<Room> temp = new List<Room> ();
		for (int i = labyrinth.GetUpperBound (0); i >= 0; i--) {
			for (int j = labyrinth.GetUpperBound (1); j >= 0; j--) {
				if (labyrinth [i, j] != null) {
					if (labyrinth [i, j].MusicLevelInRoom <= 0 || labyrinth [i, j].MusicLevelInRoom > (generationSteps + 1)) {
						temp.Add(labyrinth [i, j]);
					}
				}
			}
		}
		return temp;
	}
	#endregion

	#region EndingPoints
	//Check Endingpoints
	public List<Room> checkEndingPoints(Room[,] labyrinth){
		// Collects rooms at level generationSteps, which in a generated grid are only the center
		// and the walk's first room, and paints each one red.
		List<Room> temp = new List<Room> ();
		for (int i = labyrinth.GetUpperBound (0); i >= 0; i--) {
			for (int j = labyrinth.GetUpperBound (1); j >= 0; j--) {
				if (labyrinth [i, j] != null) {
					if (labyrinth [i, j].MusicLevelInRoom == generationSteps) {
						paintScript.paintRoomRed(i,j);
						temp.Add(labyrinth[i,j]);
					}
				}
			}
		}
		return temp;
	}

	//Paint Endingpoints
	public void paintEndingPoints(Room[,] labyrinth){
		// Paints the same rooms that checkEndingPoints finds, without building a list.
		for (int i = labyrinth.GetUpperBound (0); i >= 0; i--) {
			for (int j = labyrinth.GetUpperBound (1); j >= 0; j--) {
				if (labyrinth [i, j] != null) {
					if (labyrinth [i, j].MusicLevelInRoom == generationSteps) {
						paintScript.paintRoomRed(i,j);
					}
				}
			}
		}
	}
	#endregion

	#endregion
}
