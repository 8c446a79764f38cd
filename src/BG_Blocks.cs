using UnityEngine;
using System;

public class BG_Blocks : MonoBehaviour, IComparable<BG_Blocks> {

    SpriteRenderer sr;

    /// <summary>
    /// The sprite colour is not applied until setType is first called.
    /// </summary>
    blockType type = blockType.Empty;

    public bool shouldBeCleared;
    public int y;
    public int x;

    public BG_ColorSettings colors;

    void Awake()
    {
        sr = gameObject.GetComponent<SpriteRenderer>();
    }

    public enum blockType {Red,Violet,Blue,Teal,Yellow,Empty}

    /// <summary>
    /// Orders blocks by descending y, then ascending x. For example, (x 2, y 5) sorts before (x 0,
    /// y 4), and (x 1, y 4) before (x 3, y 4). other must not be null.
    /// </summary>
    public int CompareTo(BG_Blocks other)
    {
        if (other.y > y)
        {
            return 1;
        }
        else if (other.y < y)
        {
            return -1;
        }
        else if (other.x < x)
        {
            return 1;
        }
        else if (other.x > x)
        {
            return -1;
        }
        else
        {

            return 0;
        }
    }
    /// <summary>
    ///returns the BlockType of the block
    /// </summary>
    /// <returns>The type.</returns>
    public blockType getType()
    {
        return type;
    }
    /// <summary>
    ///changes the blockType of the block
    /// </summary>
    /// <param name="newType">Block type</param>
    public void setType(blockType newType)
    {
        // Requires Awake to have run, since sr is only assigned there.
        type = newType;
        changeColor();
    }
    /// <summary>
    ///Changes the color of the block depending on the blocktype of the block
    /// </summary>
    private void changeColor()
    {
        if (type == blockType.Empty)
        {
            sr.color = Color.white;
        }
        else
        {
            // The enum value indexes colors, so colors needs one entry per type from Red (0) to
            // Yellow (4), in enum order.
            sr.color = colors.colors[(int)type];
        }
    }
    public override string ToString()
    {
        return "x: " + x + " y: " + y;
    }

}
