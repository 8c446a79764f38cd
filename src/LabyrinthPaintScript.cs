/*
 * Draws a room grid as sprites: paintLabyrinth places one room sprite for each non-null cell and
 * one door sprite for each linked pair of rooms, storing each door on both rooms. It keeps the
 * room sprites by grid cell so that paintRoomYellow and paintRoomRed can recolour a room later.
 * paintLabyrinth must run before any recolouring.
 */
using UnityEngine;

public class LabyrinthPaintScript : MonoBehaviour {

	//Sprites for one room and for one door between two rooms
	public SpriteRenderer roomSprite;
	public SpriteRenderer doorSprite;

	//Distance between two rooms in world units
	public float roomDistance = 0.8f;

	/// <summary>
	/// Indexed [x, y] by grid cell. Until paintLabyrinth fills it, every entry is null, and cells
	/// with no room stay null afterwards.
	/// </summary>
	private SpriteRenderer[,] roomSprites = new SpriteRenderer[11, 11];

	//Paints every room of the grid and one door for every passage between two rooms
	public void paintLabyrinth(Room[,] labyrinth){
		// The array is resized to the labyrinth passed in, so the 11×11 default only matters
		// before the first paint.
		roomSprites = new SpriteRenderer[labyrinth.GetLength (0), labyrinth.GetLength (1)];
		for (int i = 0; i < labyrinth.GetLength (0); i++) {
			for (int j = 0; j < labyrinth.GetLength (1); j++) {
				Room room = labyrinth [i, j];
				if (room == null) {
					continue;
				}
				roomSprites [i, j] = paintSprite (roomSprite, i, j, Quaternion.identity);

				// The door is created once and stored on both rooms, with both flags set. When the
				// loop reaches the neighbour, its opposite side is skipped, so a passage never
				// gets two sprites. This relies on every flag starting false.
				if (room.North != null && !room.instantiatedNorth) {
					room.NorthDoor = paintSprite (doorSprite, i, j + 0.5f, Quaternion.identity);
					room.instantiatedNorth = true;
					room.North.SouthDoor = room.NorthDoor;
					room.North.instantiatedSouth = true;
				}
				if (room.East != null && !room.instantiatedEast) {
					// East and west doors are turned 90 degrees so they sit across the horizontal
					// gap between rooms.
					room.EastDoor = paintSprite (doorSprite, i + 0.5f, j, Quaternion.Euler (0, 0, 90));
					room.instantiatedEast = true;
					room.East.WestDoor = room.EastDoor;
					room.East.instantiatedWest = true;
				}
				if (room.South != null && !room.instantiatedSouth) {
					room.SouthDoor = paintSprite (doorSprite, i, j - 0.5f, Quaternion.identity);
					room.instantiatedSouth = true;
					room.South.NorthDoor = room.SouthDoor;
					room.South.instantiatedNorth = true;
				}
				if (room.West != null && !room.instantiatedWest) {
					room.WestDoor = paintSprite (doorSprite, i - 0.5f, j, Quaternion.Euler (0, 0, 90));
					room.instantiatedWest = true;
					room.West.EastDoor = room.WestDoor;
					room.West.instantiatedEast = true;
				}
			}
		}
	}

	public void paintRoomYellow(int x, int y){
		// The cell must hold a painted room; an empty cell's entry is null, and this throws.
		roomSprites [x, y].color = Color.yellow;
	}

	public void paintRoomRed(int x, int y){
		roomSprites [x, y].color = Color.red;
	}

	public void paintRoomRed(Room room){
		paintRoomRed ((int)room.Position.x, (int)room.Position.y);
	}

	//Grid (5,5) is the centre of the screen
	private SpriteRenderer paintSprite(SpriteRenderer sprite, float x, float y, Quaternion rotation){
		// Cell (5,5) maps to the origin. For example, with roomDistance 0.8, cell (7,3) goes to
		// (1.6, -1.6, 0), and its north door at (7, 3.5) goes to (1.6, -1.2), halfway to the room
		// above.
		Vector3 position = new Vector3 ((x - 5) * roomDistance, (y - 5) * roomDistance, 0);
		return Instantiate (sprite, position, rotation);
	}
}
