// The Main scene: the menus.
using UnityEngine;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        public static void Main()
        {
        }
    }
}
