/*
 * Keeps its GameObject alive across scene loads by marking it on Awake.
 */
using UnityEngine;

public class GA : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
