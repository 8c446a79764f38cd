using UnityEngine;

/// <summary>
/// colors is indexed by BG_Blocks.blockType: Red, Violet, Blue, Teal, Yellow. Empty blocks use
/// white instead.
/// </summary>
public class BG_ColorSettings : MonoBehaviour {

    //Colors of the block types
    public Color[] colors;
}
