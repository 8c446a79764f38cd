using UnityEngine;

public class SM_GameManager : MonoBehaviour {

	//Keeps the money won as the slot machine's high score if it is better, then goes back to the menu
	public void CheckHighScore(){
		long money = SaveLoadManager._instance.slotMoney;
		HighScore highScore = SaveLoadManager.LoadScore (SaveLoadManager.Games.SLOT_MACHINE);
		if (money > highScore.gameScores [0]) {
			highScore.gameScores [0] = money;
			SaveLoadManager.SaveGame (SaveLoadManager.Games.SLOT_MACHINE, highScore);
		}
		ScreenManager.DelayedLoadMain ();
	}
}
