// The Main scene: the menus. The ScreenManager (with its AmbienceManager, InfoManager, MenuWelcome and
// SettingsRepeatInstruction) and one prefab a screen, the GlobalOverlay with its four corners, and the
// MenuInputManager with the full-screen MenuClickArea. All three are singletons that outlive the scene: when
// Main is loaded again (back from a game or the credits) the new copies give way to the first ones.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static AudioGameHub.Host.SceneKit;
using GameState = SettingsManager.GameState;

namespace AudioGameHub.Host
{
    public static partial class Scenes
    {
        public static void Main()
        {
            MainParts.Build();
        }

        /// <summary>The parts of Main (nested so that their names stay apart from other scene files').</summary>
        static class MainParts
        {
            public static void Build()
            {
                // The overlay is built first, before the ScreenManager and its screens exist.
                GlobalOverlayObject();

                GameObject manager = Make("ScreenManager");
                ScreenManager screenManager = manager.AddComponent<ScreenManager>();
                screenManager.language = "English";
                // The element colour runs from white at 0 to red at 1.
                screenManager.elementColor = new Gradient { colorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(new Color(1f, 0f, 0f), 1f) } };
                // Each prefab's name is also its XML name, and Entry items refer to screens by
                // these names, for example "MemoryMenu" from the main menu or "SDMenu2" from the
                // players screens.
                screenManager.screenObjectPrefabs = new[]
                {
                    MainMenuScreen(),
                    MenuScreenPrefab("MemoryMenu", GameEntries("Memory")),
                    PlayersScreen("SDPlayersMenu", "SDMenu2"),
                    PlayersScreen("SDPlayersMenu_PC", "SDMenu2"),
                    GameMenu2("SDMenu2", "SamuraiDojo"),
                    PlayersScreen("STPlayersMenu", "STMenu2"),
                    PlayersScreen("STPlayersMenu_PC", "STMenu2"),
                    GameMenu2("STMenu2", "SamuraiTournament"),
                    MenuScreenPrefab("LabyrinthMenu", GameEntries("Labyrinth", 3)),
                    MenuScreenPrefab("SlotMachineMenu", GameEntries("SlotMachine", 2), Entry(ELEMENT_TYPE.SCREEN, "WinningsTable")),
                    WinningsTableScreenObject(),
                    SettingsScreen(),
                    MenuScreenPrefab("StartNewGame", Entry(ELEMENT_TYPE.GAME, "", GameState.NEW_GAME_FROM_TUTORIAL)),
                    MenuTutorialScreen(),
                    DonationScreen(),
                };
                manager.AddComponent<SettingsRepeatInstruction>();

                AmbienceManager ambience = manager.AddComponent<AmbienceManager>();
                // Music and ambience each get their own looping AudioSource on a child of the
                // ScreenManager.
                ambience.musicSource = LoopingSource("Music", manager);
                ambience.ambienceSource = LoopingSource("Ambience", manager);
                ambience.menuMusic = Clip("Menus/Menu_Music");
                ambience.menuAmbience = Clip("Menus/Menu_Ambience");

                InfoManager info = manager.AddComponent<InfoManager>();
                // The info voice plays from its own child object of the ScreenManager.
                info.audioSource = Make("InfoVoice", manager).AddComponent<AudioSource>();

                manager.AddComponent<MenuWelcome>().welcome = Clip("Menus/MainMenu_Welcome");

                // A full-screen UI object holds the menu input and the click area together.
                GameObject input = MakeUI("MenuInputManager", null, 0, 0, 0, 0);
                input.AddComponent<MenuInputManager>();
                input.AddComponent<MenuClickArea>();
            }

            // ------------------------------------------------------------------ the overlay

            /// <summary>The side of an overlay corner, as OverlayScale sizes it: a fifth of the shorter screen side.</summary>
            static float OverlayCornerSize { get { return 0.2f * System.Math.Min(Screen.width, Screen.height); } }

            static void GlobalOverlayObject()
            {
                GameObject overlay = MakeUI("GlobalOverlay", null, 0, 0, 0, 0);
                overlay.AddComponent<AudioSource>();
                overlay.AddComponent<CanvasScaler>();
                OverlayScale scale = overlay.AddComponent<OverlayScale>();
                OverlayAnimation animation = overlay.AddComponent<OverlayAnimation>();
                GlobalOverlay globalOverlay = overlay.AddComponent<GlobalOverlay>();
                globalOverlay.dingSource = Make("EdgeBounce", overlay).AddComponent<AudioSource>();
                globalOverlay.edgeBounce = Clip("Menus/Overlay_EdgeBounce");
                globalOverlay.overlay_click_return = Clip("Menus/Overlay_Return");
                globalOverlay.overlay_click_info = Clip("Menus/Overlay_Info");
                globalOverlay.overlay_click_vis = Clip("Menus/Overlay_Visibility");
                globalOverlay.overlay_click_settings = Clip("Menus/Overlay_Settings");

                // back upper-left, info upper-right, visibility lower-left, settings lower-right
                float size = OverlayCornerSize;
                // Centre offsets that put each corner's outer edges on the screen edges, as in the
                // Calibration scene; with a 216 side on 1920 x 1080 they are 852 and 432.
                float x = Screen.width / 2f - size / 2f, y = Screen.height / 2f - size / 2f;
                // The tuple order is the index passed to OnClick and the order of every array
                // filled below.
                var corners = new (string name, ELEMENT_TYPE type, float x, float y)[]
                {
                    ("Back", ELEMENT_TYPE.BACK, -x, y), ("Info", ELEMENT_TYPE.INFO, x, y),
                    ("Visibility", ELEMENT_TYPE.VISIBILITY, -x, -y), ("Settings", ELEMENT_TYPE.SETTINGS, x, -y),
                };
                var rects = new List<RectTransform>();
                var pulses = new List<RectTransform>();
                var sources = new List<AudioSource>();
                var animators = new List<Animator>();
                for (int i = 0; i < corners.Length; i++)
                {
                    // A per-pass copy, so each listener reports its own corner rather than the
                    // captured loop variable's final value of 4.
                    int which = i;
                    GameObject corner = MakeUI(corners[i].name, overlay, corners[i].x, corners[i].y, size, size);
                    corner.AddComponent<Image>();
                    corner.AddComponent<Button>().onClick.AddListener(() => globalOverlay.OnClick(which));
                    Element element = corner.AddComponent<Element>();
                    element.type = corners[i].type;
                    // Only the Info corner gets an item, "Menu_Info_EN"; the other corners keep
                    // the default value of itemToExecute.
                    if (element.type == ELEMENT_TYPE.INFO) element.itemToExecute = "Menu_Info_EN";
                    sources.Add(corner.AddComponent<AudioSource>());
                    animators.Add(corner.AddComponent<Animator>());
                    rects.Add(corner.GetComponent<RectTransform>());
                    // The pulse is a child of its corner, centred on it, at 0.64166665 of the
                    // side: 216 * 0.64166665 is about 138.6.
                    pulses.Add(MakeUI("Pulse", corner, 0, 0, size * 0.64166665f, size * 0.64166665f).GetComponent<RectTransform>());
                }
                // The arrays follow the tuple order, so animators[0] to animators[3] are back,
                // info, visibility and settings.
                globalOverlay.sources = sources.ToArray();
                scale.overlayButtons = rects.ToArray();
                scale.pulses = pulses.ToArray();
                animation.back = animators[0];
                animation.info = animators[1];
                animation.visibility = animators[2];
                animation.settings = animators[3];
            }

            static AudioSource LoopingSource(string name, GameObject parent)
            {
                AudioSource source = Make(name, parent).AddComponent<AudioSource>();
                source.loop = true;
                return source;
            }

            // ------------------------------------------------------------------ screens

            /// <summary>What one button does: its Element's type, item, and the state or player count it sets.</summary>
            struct EntrySpec { public ELEMENT_TYPE type; public string item; public GameState state; public int players; }

            /// <summary>
            /// Defaults are an empty item, the MAIN_MENU state and one player.
            /// </summary>
            static EntrySpec Entry(ELEMENT_TYPE type, string item = "", GameState state = GameState.MAIN_MENU, int players = 1)
            {
                return new EntrySpec { type = type, item = item, state = state, players = players };
            }

            /// <summary>A game menu's entries: Continue, New game, Tutorial, High score (the first `count`).</summary>
            static EntrySpec[] GameEntries(string game, int count = 4)
            {
                // The states array has four entries, so count must be at most 4: Labyrinth with 3
                // gets Continue, New game and Tutorial, and SlotMachine with 2 gets Continue and
                // New game.
                GameState[] states = { GameState.CONTINUE, GameState.NEW_GAME, GameState.TUTORIAL, GameState.HIGH_SCORE };
                var entries = new EntrySpec[count];
                for (int i = 0; i < count; i++) entries[i] = Entry(ELEMENT_TYPE.GAME, game, states[i]);
                return entries;
            }

            /// <summary>
            /// When one array or a list of single entries is passed, this overload takes it with no
            /// extra entries. A call with an array plus single entries, like SlotMachineMenu, goes
            /// to the overload below.
            /// </summary>
            static GameObject MenuScreenPrefab(string name, params EntrySpec[] entries) { return MenuScreenPrefab(name, entries, new EntrySpec[0]); }

            static GameObject MenuScreenPrefab(string name, EntrySpec[] entries, params EntrySpec[] more)
            {
                GameObject root = MakeUI(name, null, 0, 0, 0, 0);
                var all = new List<EntrySpec>(entries);
                // The extra entries come after the others: SlotMachineMenu ends up as Continue,
                // New game, WinningsTable.
                all.AddRange(more);
                AddMenuScreen(root, name, all.ToArray());
                return Engine.MakePrefab(root);
            }

            /// <summary>A MenuScreen on the root: its panel, one button a entry (Image, Button, Element, Animator and a Text child).</summary>
            static MenuScreen AddMenuScreen(GameObject root, string xml, EntrySpec[] entries)
            {
                GameObject panel = MakeUI("Panel", root, 0, 0, 0, 0);
                MenuPanel menuPanel = panel.AddComponent<MenuPanel>();
                // sizeButton is 200, equal to the spacing used for the buttons below.
                menuPanel.sizeButton = 200;
                var buttons = new GameObject[entries.Length];
                var anims = new Animator[entries.Length];
                for (int i = 0; i < entries.Length; i++)
                {
                    // Buttons run rightward from the panel centre at x = i * 200, so the main
                    // menu's eleven reach x = 2000; each is 180 square, leaving 20 between them.
                    GameObject button = MakeUI("Button" + i, panel, i * 200, 0, 180, 180);
                    button.AddComponent<Image>();
                    button.AddComponent<Button>();
                    Element element = button.AddComponent<Element>();
                    element.type = entries[i].type;
                    element.itemToExecute = entries[i].item;
                    element.gameState = entries[i].state;
                    element.numPlayer = entries[i].players;
                    anims[i] = button.AddComponent<Animator>();
                    // The label Text is created empty here.
                    MakeUI("Text", button, 0, 0, 180, 40).AddComponent<Text>();
                    buttons[i] = button;
                }
                // anims[i] is the Animator of buttons[i].
                root.AddComponent<MenuAnimationController>().anims = anims;

                MenuScreen screen = root.AddComponent<MenuScreen>();
                screen.XML = xml;
                screen.buttons = buttons;
                screen.panel = panel.GetComponent<RectTransform>();
                screen.menuPanel = menuPanel;
                // The overlay's Back is disabled only on the screen whose XML is "MainMenu", and
                // Settings only on "SettingsMenu".
                screen.globalOverlayBackEnabled = xml != "MainMenu";
                screen.globalOverlaySettingsEnabled = xml != "SettingsMenu";
                return screen;
            }

            static GameObject MainMenuScreen()
            {
                GameObject root = MakeUI("MainMenu", null, 0, 0, 0, 0);
                MenuScreen screen = AddMenuScreen(root, "MainMenu", new[]
                {
                    Entry(ELEMENT_TYPE.SCREEN, "MemoryMenu"),
                    Entry(ELEMENT_TYPE.SCREEN),                         // SamuraiPlayersMenu picks SDPlayersMenu(_PC)
                    Entry(ELEMENT_TYPE.SCREEN),                         // and STPlayersMenu(_PC)
                    Entry(ELEMENT_TYPE.SCREEN, "LabyrinthMenu"),
                    Entry(ELEMENT_TYPE.SCREEN, "SlotMachineMenu"),
                    Entry(ELEMENT_TYPE.GAME, "Calibration"),
                    Entry(ELEMENT_TYPE.SETTINGS),
                    Entry(ELEMENT_TYPE.SCREEN, "MenuTutorial"),
                    Entry(ELEMENT_TYPE.CREDITS),
                    Entry(ELEMENT_TYPE.SCREEN, "Donation"),
                    Entry(ELEMENT_TYPE.QUIT),
                });
                screen.isMainMenu = true;
                // Button 1 becomes the Dojo players choice and button 2 the Tournament one; these
                // are the two entries left without an item above.
                screen.buttons[1].AddComponent<SamuraiPlayersMenu>().isDojo = true;
                screen.buttons[2].AddComponent<SamuraiPlayersMenu>().isDojo = false;
                return Engine.MakePrefab(root);
            }

            /// <summary>
            /// Three entries for 1, 2 and 4 players, each naming the next screen as its item.
            /// </summary>
            static GameObject PlayersScreen(string name, string next)
            {
                GameObject root = MakeUI(name, null, 0, 0, 0, 0);
                MenuScreen screen = AddMenuScreen(root, name, new[]
                {
                    Entry(ELEMENT_TYPE.PLAYERS, next, players: 1), Entry(ELEMENT_TYPE.PLAYERS, next, players: 2), Entry(ELEMENT_TYPE.PLAYERS, next, players: 4),
                });
                Samurai_PlayerOption option = root.AddComponent<Samurai_PlayerOption>();
                option.childElements = new Element[screen.buttons.Length];
                // childElements[i] is the Element of button i, so the order is 1, 2, then 4
                // players.
                for (int i = 0; i < screen.buttons.Length; i++) option.childElements[i] = screen.buttons[i].GetComponent<Element>();
                return Engine.MakePrefab(root);
            }

            static GameObject GameMenu2(string name, string game)
            {
                GameObject root = MakeUI(name, null, 0, 0, 0, 0);
                MenuScreen screen = AddMenuScreen(root, name, GameEntries(game));
                SamuraiPlayerClip clip = root.AddComponent<SamuraiPlayerClip>();
                clip.menu = screen;
                // Clip paths are built from the screen name, for example
                // Menus/Screen_SDMenu2_OnePlayer.
                clip.onePlayer = Clip("Menus/Screen_" + name + "_OnePlayer");
                clip.twoPlayer = Clip("Menus/Screen_" + name + "_TwoPlayers");
                clip.fourPlayer = Clip("Menus/Screen_" + name + "_FourPlayers");
                return Engine.MakePrefab(root);
            }

            static GameObject SettingsScreen()
            {
                GameObject root = MakeUI("SettingsMenu", null, 0, 0, 0, 0);
                var entries = new List<EntrySpec>();
                // One NUMBER_SETTING button per VolumeType below COUNT, followed by the Border and
                // Vibration toggles at indexes COUNT and COUNT + 1.
                for (int i = 0; i < (int)SettingsManager.VolumeType.COUNT; i++) entries.Add(Entry(ELEMENT_TYPE.NUMBER_SETTING));
                entries.Add(Entry(ELEMENT_TYPE.BOOL_SETTING, "Border"));
                entries.Add(Entry(ELEMENT_TYPE.BOOL_SETTING, "Vibration"));
                MenuScreen screen = AddMenuScreen(root, "SettingsMenu", entries.ToArray());
                // Index 0 is the up sound and index 1 the down sound.
                screen.soundEffects = Clips("Menus/Settings_Effects_Up", "Menus/Settings_Effects_Down");
                screen.beepSource = root.AddComponent<AudioSource>();
                screen.beepSource.clip = Clip("Menus/Settings_Location_Beep");
                // 6 is the Vibration button's index only while VolumeType.COUNT is 5, since
                // Vibration sits at COUNT + 1.
                root.AddComponent<VibrationSettings>().vibrationSettingsIndex = 6;
                return Engine.MakePrefab(root);
            }

            static GameObject WinningsTableScreenObject()
            {
                GameObject root = MakeUI("WinningsTable", null, 0, 0, 0, 0);
                // The root carries the WinningsTableScreen set here, and AddMenuScreen below also
                // adds a MenuScreen to it.
                WinningsTableScreen table = root.AddComponent<WinningsTableScreen>();
                table.XML = "WinningsTable";
                table.globalOverlayBackEnabled = true;
                table.globalOverlaySettingsEnabled = true;
                table.globalOverlayInfoEnabled = true;
                table.globalOverlayInfoItem = "WinningsTable_Info";
                // A single NONE entry gives the table screen one button and an animator.
                AddMenuScreen(root, "WinningsTable", new[] { Entry(ELEMENT_TYPE.NONE) });
                return Engine.MakePrefab(root);
            }

            static GameObject MenuTutorialScreen()
            {
                GameObject root = MakeUI("MenuTutorial", null, 0, 0, 0, 0);
                MainMenuTutorialScreen tutorial = root.AddComponent<MainMenuTutorialScreen>();
                root.AddComponent<InputManager>();
                // This MenuScreen has its own XML "MenuTutorial". The tutorial takes the same
                // buttons array, so both refer to the single NONE button.
                MenuScreen screen = AddMenuScreen(root, "MenuTutorial", new[] { Entry(ELEMENT_TYPE.NONE) });
                tutorial.XML = "MenuTutorial";
                tutorial.buttons = screen.buttons;
                tutorial.globalOverlayBackEnabled = true;
                // Clicking that one button calls ContinueButtonClicked on the tutorial.
                screen.buttons[0].GetComponent<Button>().onClick.AddListener(tutorial.ContinueButtonClicked);

                // The sight-check button starts hidden and calls SightedClick on the tutorial; it
                // is 120 square, smaller than the Calibration scene's 150.
                GameObject checker = MakeUI("BlindChecker", root, 0, 0, 120, 120);
                checker.AddComponent<Image>();
                checker.AddComponent<Button>().onClick.AddListener(tutorial.SightedClick);
                checker.SetActive(false);
                tutorial.theBlindChecker = checker;
                tutorial.ThanksText = MakeUI("ThanksText", root, 0, 0, 200, 40).AddComponent<Text>();
                tutorial.smilyFace = MakeUI("SmilyFace", root, 0, 0, 200, 40).AddComponent<Text>();
                return Engine.MakePrefab(root);
            }

            static GameObject DonationScreen()
            {
                GameObject root = MakeUI("Donation", null, 0, 0, 0, 0);
                AddMenuScreen(root, "Donation", new[] { Entry(ELEMENT_TYPE.NONE), Entry(ELEMENT_TYPE.NONE) });
                Donation donation = root.AddComponent<Donation>();
                // Indexes 0 and 1 are the two NONE buttons created just above, in that order.
                donation.fourHundredIndex = 0;
                donation.thousandIndex = 1;
                return Engine.MakePrefab(root);
            }
        }
    }
}
