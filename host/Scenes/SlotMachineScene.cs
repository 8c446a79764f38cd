// The SlotMachine scene: its game manager tagged GameManager, which keeps the high score when the player leaves.
using UnityEngine;
using static AudioGameHub.Host.SceneKit;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        public static void SlotMachine()
        {
            Make("SM_GameManager", null, "GameManager").AddComponent<SM_GameManager>();
        }
    }
}
