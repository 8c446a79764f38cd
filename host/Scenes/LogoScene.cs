// The Logo scene: the start-up logos and the singletons that live through every later scene.
using UnityEngine;
using UnityEngine.UI;
using static AudioGameHub.Host.SceneKit;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        public static void Logo()
        {
            GameObject canvas = MakeUI("Canvas", null, 0, 0, 0, 0);
            GameObject ception = MakeUI("CeptionLogo", canvas, 0, 0, 400, 400);
            GameObject aut = MakeUI("Aut", canvas, 0, 0, 400, 400);
            GameObject dorvera = MakeUI("Dorvera", canvas, 0, 0, 400, 400);
            GameObject audioHub = MakeUI("AudioHub", canvas, 0, 0, 400, 400);
            // Only the Ception logo starts active; the other three logos are handed to Logo_Loader
            // below while hidden.
            aut.SetActive(false);
            dorvera.SetActive(false);
            audioHub.SetActive(false);

            GameObject logo = Make("LogoLoader");
            logo.AddComponent<AudioSource>();
            // The loader shares its object with an AudioSource and gets the four logo objects and
            // five clips from Resources/Audio/Logo.
            Logo_Loader loader = logo.AddComponent<Logo_Loader>();
            loader.ceptionLogo = ception;
            loader.Aut = aut;
            loader.dorvera = dorvera;
            loader.audioHub = audioHub;
            loader.accessibilityOff = Clip("Logo/AccessibilityOff");
            loader.useHeadphone = Clip("Logo/UseHeadphones");
            loader.Aut_Sound = Clip("Logo/Aut");
            loader.dorvera_Sound = Clip("Logo/Dorvera");
            loader.loadSound = Clip("Logo/LoadSound");

            GameObject audioManager = Make("AudioManager");
            // One AudioSource per SOURCE_QUEUE value below COUNT. They are added before
            // AudioManager, so they are already on the object when its Awake runs, because
            // AddComponent runs Awake at once on an active object.
            for (int i = 0; i < (int)SOURCE_QUEUE.COUNT; i++) audioManager.AddComponent<AudioSource>();
            audioManager.AddComponent<AudioManager>();

            GameObject menuAudio = Make("MenuAudioManager");
            MenuAudioManager menuAudioManager = menuAudio.AddComponent<MenuAudioManager>();
            // Eleven clips, so index n holds the clip for the number n, from 0 to 10.
            menuAudioManager.numbers = Clips("Menus/Number_0", "Menus/Number_1", "Menus/Number_2", "Menus/Number_3", "Menus/Number_4",
                "Menus/Number_5", "Menus/Number_6", "Menus/Number_7", "Menus/Number_8", "Menus/Number_9", "Menus/Number_10");
            // Index 0 is the Off clip and index 1 the On clip, for both the border and the
            // vibration sounds.
            menuAudioManager.borderSound = Clips("Menus/Border_Off", "Menus/Border_On");
            menuAudioManager.vibrationSound = Clips("Menus/Vibration_Off", "Menus/Vibration_On");

            GameObject fadeCanvas = MakeUI("FadeCanvas", null, 0, 0, 0, 0);
            // A size of zero makes the fade image cover the whole screen inside its own canvas.
            GameObject fadeImage = MakeUI("FadeImage", fadeCanvas, 0, 0, 0, 0);
            ScreenFade screenFade = fadeCanvas.AddComponent<ScreenFade>();
            screenFade.screenImage = fadeImage.AddComponent<Image>();

            GameObject pause = MakeUI("PauseManager", null, 0, 0, 0, 0);
            PauseManager pauseManager = pause.AddComponent<PauseManager>();
            // The black Image sits on the PauseManager's own object, which is full-screen.
            pauseManager.blackImage = pause.AddComponent<Image>();

            Make("SaveLoadManager").AddComponent<SaveLoadManager>();

            GameObject borderCanvas = MakeUI("BorderCanvas", null, 0, 0, 0, 0);
            GameObject border = MakeUI("BorderAnimation", borderCanvas, 0, 0, 100, 100);
            border.AddComponent<Animator>();
            // The animator and BorderAnimation share the 100 x 100 object, and BorderAnimation is
            // given its canvas.
            border.AddComponent<BorderAnimation>().parentCanvas = borderCanvas;

            // The object carries both the GAv3 tag and the analytics components.
            GameObject analytics = Make("GAv3", null, "GAv3");
            analytics.AddComponent<GoogleAnalyticsV3>();
            analytics.AddComponent<GA>();

            Make("Vsync").AddComponent<Vsync>();
        }
    }
}
