// The Calibration scene: the first-run calibration tutorial.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static AudioGameHub.Host.SceneKit;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        public static void Calibration()
        {
            float w = Screen.width, h = Screen.height;
            // Each corner is a square a fifth of the shorter screen side; on a 1920 x 1080 screen
            // that is 0.2 * 1080 = 216.
            float corner = 0.2f * System.Math.Min(w, h);
            // Offsets of a corner's centre from the screen centre that put its outer edges on the
            // screen edges: 1920 / 2 - 108 = 852 and 1080 / 2 - 108 = 432.
            float cx = w / 2 - corner / 2, cy = h / 2 - corner / 2;
            // Corner centres from the screen centre, in OverlayNum order: return upper-left, info upper-right,
            // visibility lower-left, settings lower-right.
            Vector2[] corners = { new Vector2(-cx, cy), new Vector2(cx, cy), new Vector2(-cx, -cy), new Vector2(cx, -cy) };
            // Index-aligned with corners; used only to name the overlay and pulse objects.
            string[] cornerNames = { "Return", "Info", "Vis", "Settings" };

            // Sounds: the tutorial's voice clips and the number reader, each filled from its Data xml.
            GameObject soundManager = Make("TutorialSounds", null, "SoundManager");
            // ImportAudioFile runs here at build time, so the tutorial clips are filled before any
            // Start of the scene's components.
            soundManager.AddComponent<TutorialSounds>().ImportAudioFile();
            // XML "NumberReader" with game name "Tutorial", so its number clips come from
            // Audio/Numbers/Tutorial.
            MakeNumberReader("NumberReader", "Tutorial");
            MakeMainCamera();

            // Width and height zero: MakeUI makes this canvas the whole screen.
            GameObject canvas = MakeUI("Canvas", null, 0, 0, 0, 0);

            GameObject managerObject = Make("CalibrationManager");
            CalibrationManager manager = managerObject.AddComponent<CalibrationManager>();
            // CalibrationSkip sits on the same object as the CalibrationManager.
            managerObject.AddComponent<CalibrationSkip>();

            // The 3D sound: the border ding, and a source on each overlay corner (it sounds once the corner is shown).
            GameObject ception = Make("ThreeDCeption");
            ThreeDCeption threeD = ception.AddComponent<ThreeDCeption>();
            GameObject borderSource = Make("BorderSource", ception);
            // Relative to ThreeDCeption at the origin, this puts the border source at z -8, two
            // units in front of the camera at z -10.
            borderSource.transform.localPosition = new Vector3(0, 0, -8);
            threeD.borderSource = borderSource.AddComponent<AudioSource>();
            // Filled in the loop below at index i, so each source index matches the corner order
            // above.
            threeD.CornerSources = new AudioSource[4];

            // The overlay: the tutorial's copy of the global overlay, its corners and their pulses.
            GameObject overlayCanvas = MakeUI("OverlayCanvas", null, 0, 0, 0, 0);
            overlayCanvas.AddComponent<AudioSource>();
            TutorialOverlay overlay = overlayCanvas.AddComponent<TutorialOverlay>();
            overlay.manager = manager;
            overlay.edgeBounce = Clip("Overlay/EdgeBounce");
            overlay.overlay_click_return = Clip("Overlay/Overlay_Click_Return");
            overlay.overlay_click_info = Clip("Overlay/Overlay_Click_Info");
            overlay.overlay_click_vis = Clip("Overlay/Overlay_Click_Vis");
            overlay.overlay_click_settings = Clip("Overlay/Overlay_Click_Settings");
            manager.overlayManager = overlay;
            // Both arrays have four slots and are filled in corner order, so globalOverlay[i] and
            // globalOverlayPulse[i] belong to the same corner.
            manager.globalOverlay = new GameObject[4];
            manager.globalOverlayPulse = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject button = MakeUI("Overlay_" + cornerNames[i], overlayCanvas, corners[i].x, corners[i].y, corner, corner);
                button.AddComponent<Image>();
                // A fresh copy per pass is needed because the lambda captures a variable:
                // capturing i itself would make every corner report 4, the value i has after the
                // loop.
                int which = i;
                button.AddComponent<Button>().onClick.AddListener(() => overlay.OnClick(which));
                button.SetActive(false);
                manager.globalOverlay[i] = button;
                // The corner's AudioSource is on the button object itself, so it is switched off
                // together with the button at SetActive(false).
                threeD.CornerSources[i] = button.AddComponent<AudioSource>();

                // The pulse is a sibling, not a child, of its button, 0.64 of its size (216 * 0.64
                // = 138.24) at the same centre, and its active state is set on its own.
                GameObject pulse = MakeUI("Pulse_" + cornerNames[i], overlayCanvas, corners[i].x, corners[i].y, corner * 0.64f, corner * 0.64f);
                pulse.AddComponent<Image>();
                pulse.AddComponent<Animator>();
                pulse.SetActive(false);
                manager.globalOverlayPulse[i] = pulse;
            }

            // The wrong corners of the return-button step: lower-left, lower-right, upper-right.
            GameObject wrongCorner = MakeUI("WrongCorner", overlayCanvas, 0, 0, 0, 0);
            CalibrationWrongCorner.CornerType[] wrongTypes =
                { CalibrationWrongCorner.CornerType.LowerLeft, CalibrationWrongCorner.CornerType.LowerRight, CalibrationWrongCorner.CornerType.UpperRight };
            // Index-aligned with wrongTypes: LowerLeft uses the Vis corner at (-cx, -cy),
            // LowerRight the Settings corner, UpperRight the Info corner; the upper-left return
            // corner gets no wrong entry.
            Vector2[] wrongPlaces = { corners[(int)OverlayNum.Vis], corners[(int)OverlayNum.Settings], corners[(int)OverlayNum.Info] };
            for (int i = 0; i < wrongTypes.Length; i++)
            {
                // Each is a child of WrongCorner, so deactivating that parent below hides all
                // three at once.
                GameObject cornerObject = MakeUI("WrongCorner_" + wrongTypes[i], wrongCorner, wrongPlaces[i].x, wrongPlaces[i].y, corner, corner);
                CalibrationWrongCorner wrong = cornerObject.AddComponent<CalibrationWrongCorner>();
                wrong.type = wrongTypes[i];
                wrong.manager = manager;
                // wrong is declared inside the loop body, so each listener keeps its own component
                // and passes its own enum value as an int.
                cornerObject.AddComponent<Button>().onClick.AddListener(() => wrong.OnClick((int)wrong.type));
            }
            wrongCorner.SetActive(false);
            manager.wrongCorner = wrongCorner;

            // The sight check: a pulsing button at a random place; clicked (on a phone, touched) within 5 s, thanks and a smiley.
            GameObject blindChecker = MakeUI("BlindChecker", canvas, 0, 0, 150, 150);
            blindChecker.AddComponent<Image>();
            blindChecker.AddComponent<BlindCheckAnim>();
            blindChecker.AddComponent<Button>().onClick.AddListener(manager.SightedClick);
            // A PointerEnter entry calls SightedEnter when the pointer moves over the checker,
            // alongside the Button's click that calls SightedClick.
            EventTrigger.Entry sightedEnter = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
            sightedEnter.callback.AddListener(data => manager.SightedEnter());
            blindChecker.AddComponent<EventTrigger>().triggers.Add(sightedEnter);
            blindChecker.SetActive(false);
            manager.theBlindChecker = blindChecker;
            manager.thanksText = MakeUI("Thanks", canvas, 0, 0, 200, 50).AddComponent<Text>();
            manager.smilyFace = MakeUI("Smiley", canvas, 0, 0, 100, 50).AddComponent<Text>();

            Text pleaseListen = MakeUI("PleaseListen", canvas, 0, 0, 600, 100).AddComponent<Text>();
            pleaseListen.text = "PLEASE LISTEN";
            manager.pleaseListen = pleaseListen;

            // The row of three buttons of the swipe step, shown after the swipe instructions.
            GameObject holderObject = MakeUI("ButtonHolder", canvas, 0, 0, 0, 0);
            holderObject.AddComponent<AudioSource>();
            TutorialButtonHolder holder = holderObject.AddComponent<TutorialButtonHolder>();
            holder.swipeSound = Clip("Tutorial/Button_Move");
            holder.buttons = new Image[3];
            string[] buttonNames = { "LeftButton", "CentreButton", "RightButton" };
            for (int i = 0; i < 3; i++)
                holder.buttons[i] = MakeUI(buttonNames[i], holderObject, (i - 1) * 0.25f * w, 0, 0.15f * w, 0.15f * w).AddComponent<Image>();
            // 0.3 * h below centre: -324 on a 1080-high screen; the ContinueButton below uses the
            // same spot.
            Text swipeText = MakeUI("SwipeText", holderObject, 0, -0.3f * h, 600, 100).AddComponent<Text>();
            swipeText.text = "PRESS\nLEFT OR RIGHT";
            manager.swipeText = swipeText;
            // The text is a child of the holder, so hiding the holder also hides the swipe text.
            holderObject.SetActive(false);
            manager.buttonHolder = holder;

            GameObject ring = MakeUI("AnimatedRing", canvas, 0, 0, 0.15f * w, 0.15f * w);
            // Unlike most of the parts here, the ring is left active from the start.
            manager.animatedRing = ring.AddComponent<Animator>();

            GameObject continueButton = MakeUI("ContinueButton", canvas, 0, -0.3f * h, 600, 100);
            continueButton.AddComponent<Text>().text = "DOUBLE CLICK\nTO CONTINUE";
            continueButton.SetActive(false);
            manager.continueButton = continueButton;

            manager.doubleClickSound = Clip("Tutorial/DoubleClick");
            manager.swipeLeftSound = Clip("Tutorial/SwipeLeft");
            manager.swipeRightSound = Clip("Tutorial/SwipeRight");
            manager.errorSound = Clip("Tutorial/Error");
            manager.pressRepeatButton = Clip("Tutorial/PressRepeatButton");
            manager.swipeRepeatButton = Clip("Tutorial/SwipeRepeatButton");
        }
    }
}
