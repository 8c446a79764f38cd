// The Credits scene: the credits text that CreditsManager scrolls up; Back (or 130 s) returns to the menu.
using UnityEngine;
using UnityEngine.UI;
using static AudioGameHub.Host.SceneKit;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        public static void Credits()
        {
            GameObject canvas = MakeUI("CreditsCanvas", null, 0, 0, 0, 0);
            GameObject view = MakeUI("ScrollView", canvas, 0, 0, 0, 0);
            ScrollRect scrollRect = view.AddComponent<ScrollRect>();
            // The text starts at y -1000 and is 2000 high; CreditsManager gets minY -1000 and maxY
            // 1000 below as its range, with the start position at minY.
            GameObject text = MakeUI("CreditsText", view, 0, -1000, 800, 2000);
            text.AddComponent<Text>().text = "AUDIO GAME HUB\n\nA collection of games played by ear";

            CreditsManager credits = canvas.AddComponent<CreditsManager>();
            credits.textTransform = text.GetComponent<RectTransform>();
            // The ScrollRect is handed to CreditsManager.
            credits.scrollRect = scrollRect;
            credits.minY = -1000;
            credits.maxY = 1000;
        }
    }
}
