/// <summary>
/// Audio source groups; COUNT equals 4, the number of groups before it, and is not a group itself.
/// </summary>
public enum SOURCE_QUEUE
{
    VOICE,
    SOUND_EFFECTS,
    EFFECTS,
    MENU,
    COUNT
}
