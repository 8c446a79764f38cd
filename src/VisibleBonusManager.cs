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
}
