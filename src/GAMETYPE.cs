// Indexes SaveLoadManager.hasContinue in the order of SaveLoadManager.Games.
public enum GAMETYPE {
	SLOT_MACHINE = 0,
	ARCHERY = 1,
	HUNT = 2,
	SOUND_TRACKER = 3,
	SOUND_DUEL = 4,
	LABYRINTH = 5,
	MEMORY = 6
}
