public static class VisibleBonusManager
{
    public static bool[] VisibleBonusFlag = new bool[8];

    public static void ResetBonus(SaveLoadManager.Games game) { }
}
