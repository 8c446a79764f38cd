// The Calibration scene: the first-run calibration tutorial.
using UnityEngine;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        public static void Calibration()
        {
        }
    }
}
