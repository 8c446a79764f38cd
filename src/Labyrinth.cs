using UnityEngine;

public class Labyrinth : MonoBehaviour {

	//Where the egg lies: the exit in the centre of the labyrinth
	public Vector2 endPosition;
	//The room the player is in
	public Room currentRoom;

	public RandomGeneratorScript generator;

	void Start(){
		switch (SettingsManager.settings.state) {
		case SettingsManager.GameState.CONTINUE:
			generator.LoadLabyrinth ();
			generator.PaintStartRoom ();
			break;
		case SettingsManager.GameState.TUTORIAL:
			generator.generateTutorialLabyrinth ();
			currentRoom = generator.getTutorialStartingRoom ();
			break;
		default:
			generator.generateLabyrinth ();
			currentRoom = generator.getRandomStartingRoom ();
			generator.startingRoomX = (int)currentRoom.Position.x;
			generator.startingRoomY = (int)currentRoom.Position.y;
			generator.PaintStartRoom ();
			break;
		}
	}

	//Leaving the game keeps the labyrinth for Continue
	public void Back(){
		if (!generator.isTutorial)
			generator.SaveLabyrinth ((int)currentRoom.Position.x, (int)currentRoom.Position.y, endPosition);
	}
}
