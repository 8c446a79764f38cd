// The visible bonus of each game (indexed like SaveLoadManager.Games): a game played without visual aids
// keeps its bonus. The flags live in SaveLoadManager (visibleBonusFlag) so that they are saved with the scores.
public static class VisibleBonusManager
{
    public static bool[] VisibleBonusFlag {
        get { return SaveLoadManager._instance.visibleBonusFlag; }
    }

    // A new game of this game starts with its bonus back.
    public static void ResetBonus(SaveLoadManager.Games game) {
        VisibleBonusFlag[(int)game] = true;
    }

    // Visual aids turned on during a game (its scene name): that game loses its bonus (saved with the game's next save).
    public static void CancelBonus(string gameName) {
        SaveLoadManager.Games game;
        switch (gameName) {
            case "Memory":
                game = SaveLoadManager.Games.MEMORY;
                break;
            case "SamuraiDojo":
                game = SaveLoadManager.Games.SAMURAI_DOJO;
                break;
            case "SamuraiTournament":
                game = SaveLoadManager.Games.SAMURAI_TOURNAMENT;
                break;
            default:
                return;
        }
        VisibleBonusFlag[(int)game] = false;
    }
}
