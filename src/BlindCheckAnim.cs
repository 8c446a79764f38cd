/*
 * Pulses a square UI element: its side grows and shrinks between minSize and maxSize at
 * changeSpeed units per second and is written to the RectTransform every frame.
 */
using UnityEngine;

public class BlindCheckAnim : MonoBehaviour
{

    public float changeSpeed = 50f;
    public float maxSize = 200f;
    public float minSize = 150f;

    RectTransform rect;
    float currentSize;
    bool isIncreasing;
    Vector2 size;

    // Use this for initialization
    void Start()
    {
        rect = GetComponent<RectTransform>();
        currentSize = minSize;
    }

    void Update()
    {
        if (isIncreasing)
        {
            increaseSize();
            // Direction flips only after a bound is passed, so the size overshoots by up to one
            // frame's step. Since isIncreasing starts false, the first frame dips below minSize,
            // for example 150 − 50 × 0.02 = 149, before growing.
            if (currentSize >= maxSize)
            {
                isIncreasing = false;
            }
        }
        else
        {
            decreaseSize();
            if (currentSize <= minSize)
            {
                isIncreasing = true;
            }

        }

        changeSize();
    }

    void increaseSize()
    {
        currentSize += (Time.deltaTime * changeSpeed);
    }

    void decreaseSize()
    {
        currentSize -= (Time.deltaTime * changeSpeed);
    }

    void changeSize()
    {
        size.x = currentSize;
        size.y = currentSize;

        rect.sizeDelta = size;
    }
}
