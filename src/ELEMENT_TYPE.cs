// What an Element does when it is executed; itemToExecute says with what.
public enum ELEMENT_TYPE {
	SCREEN,
	GAME,
	PLAYERS,
	CREDITS,
	QUIT,
	BACK,
	INFO,
	VISIBILITY,
	SETTINGS,
	BOOL_SETTING,
	NUMBER_SETTING,
	NONE
}
