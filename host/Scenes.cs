// The host plays Unity's part: it builds what the two scenes and their screen prefabs hold, with
// blank placeholder art and the values an inspector would hold, and registers the builders by the
// names the scripts load.
using System.Collections.Generic;
using CAnimationFramework.CAction;
using SocketIO;
using UnityEngine;
using UnityEngine.UI;
using static TeenPattiHost.Build;

namespace TeenPattiHost
{
    /// <summary>
    /// Builds fresh objects each time a scene loads. Each screen is a child of an inactive
    /// "Prefabs" root and is handed to UICanvasHandler together with the name of the screen to
    /// start on.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The game server's address, from the host's settings.</summary>
        public static string ServerHost = "localhost";
        /// <summary>
        /// Program overwrites host and port before Register and before any scene is built. Both the
        /// game's constants and the socket URL are made from these two values.
        /// </summary>
        public static int ServerPort = 4567;

        /// <summary>
        /// One list serves both the chat box buttons and every speech bubble's emoji sprites, so a
        /// bubble's sprite i is named after message i.
        /// </summary>
        public static readonly string[] EmojiMessages = { "cool", "goodjob", "laugh", "like", "love", "angry" };

        public static void Register()
        {
            GameConstants.IPaddress = "http://" + ServerHost;
            GameConstants.IPport = ServerPort;
            // Each builder is stored under the scene name the scripts load, and runs when that
            // scene is loaded.
            EngineLoop.RegisterScene("EntryMainMenu", BuildEntryMainMenu);
            EngineLoop.RegisterScene("Gameplay", BuildGameplay);
        }

        #region Shared

        /// <summary>
        /// The Canvas and the screen's manager sit on the same object. It is created under the
        /// prefab root passed in, which both builders create inactive.
        /// </summary>
        static GameObject ScreenPrefab<T>(string name, Transform prefabs, out T manager) where T : GUIItemsManager
        {
            GameObject go = Node(name, prefabs);
            go.AddComponent<Canvas>();
            manager = go.AddComponent<T>();
            return go;
        }

        static void Services(bool withSounds)
        {
            if (withSounds)
            {
                SoundsHandler sounds = Add<SoundsHandler>("SoundsHandler", null);
                // One clip per sound event: the array length is the enum's value count, and clip i
                // is named after the member with value i. This assumes the members run from 0 to
                // count minus 1.
                sounds._arrClips = new AudioClip[System.Enum.GetValues(typeof(eSoundEventType)).Length];
                for (int i = 0; i < sounds._arrClips.Length; i++)
                {
                    sounds._arrClips[i] = new AudioClip { name = ((eSoundEventType)i).ToString() };
                }
            }
            // Gameplay passes false, so it builds no SoundsHandler and only this shared actions
            // handler.
            Add<CSharedActionsHandler>("CSharedActionsHandler", null);
        }

        static UICanvasHandler Canvases(string defaultScreen, params GameObject[] screens)
        {
            UICanvasHandler handler = Add<UICanvasHandler>("UICanvasHandler", null);
            // Screens are stored in the order they are passed, and the default screen is chosen by
            // name.
            handler._Screens = screens;
            handler._DefaultScreen = defaultScreen;
            return handler;
        }

        static GameObject SettingsScreen(Transform prefabs)
        {
            GameObject go = ScreenPrefab("Settings", prefabs, out Settings settings);
            settings._FacebookLogIn = Button("FBLogIn", go.transform);
            settings._FacebookLogOut = Button("FBLogOut", go.transform);
            settings._soundToggleStatus = Toggle("Sound", go.transform);
            settings._vibrationToggleStatus = Toggle("VibrationValue", go.transform);
            // Close is created only to be found by name; no field is wired to it.
            Button("Close", go.transform);
            // Fill runs after the hand wiring, so it fills only fields that are still null and
            // leaves the buttons and toggles above untouched.
            Fill(settings);
            return go;
        }

        /// <summary>Both toggles report "SoundOn" when on, the name the Settings screen compares.</summary>
        static GUIToggleButton Toggle(string name, Transform parent)
        {
            // Uses the same parts as Build.Button but with GUIToggleButton, so a toggle can also
            // be clicked by name.
            GameObject go = Node(name, parent);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            GUIToggleButton toggle = go.AddComponent<GUIToggleButton>();
            // Each state carries its own blank sprite, so either state has something to show.
            toggle._States = new[]
            {
                new GUIToggleButtonData { _StateName = "SoundOn", _Sprite = BlankSprite("on") },
                new GUIToggleButtonData { _StateName = "SoundOff", _Sprite = BlankSprite("off") }
            };
            return toggle;
        }

        static GameObject StoreScreen(Transform prefabs)
        {
            GameObject go = ScreenPrefab("StorePage", prefabs, out StorePage store);
            // Nine options, Option1 to Option9, plus Close; none of them is wired to a field of
            // the store manager.
            for (int i = 1; i <= 9; i++)
            {
                Button("Option" + i, go.transform);
            }
            Button("Close", go.transform);
            return go;
        }

        #endregion

        #region EntryMainMenu

        static void BuildEntryMainMenu()
        {
            // Because this root is inactive, every screen built under it starts inactive in the
            // hierarchy.
            Transform prefabs = Node("Prefabs", null, false).transform;

            GameObject logIn = ScreenPrefab("LogIn", prefabs, out LogInScreen login);
            // The login buttons are children of the popup object rather than of the screen itself.
            login._PopUp = Add<GUIItem>("PopUp", logIn.transform);
            Button("FacebookLogin", login._PopUp.transform);
            Button("Guest", login._PopUp.transform);
            Fill(login);

            GameObject menu = ScreenPrefab("EntryMainMenu", prefabs, out MainMenu mainMenu);
            foreach (string name in new[] { "PlayNow", "NoLimitTable", "2020", "PrivateTable", "BuyChips", "Others", "Settings" })
            {
                Button(name, menu.transform);
            }
            GUIItemButton loyalty = Button("Loyalty", menu.transform);
            // The timer lives on the Loyalty button's own object and is given that button and a
            // child text to work with.
            BonusTimer timer = loyalty.gameObject.AddComponent<BonusTimer>();
            timer._Button = loyalty;
            timer._TimerText = Text("TimerText", loyalty.transform);
            mainMenu._FacebookLogIn = Button("FBLogIn", menu.transform);
            mainMenu._FacebookLogOut = Button("FBLogOut", menu.transform);
            mainMenu._textNote = Text("textNote", menu.transform, "note : Enjoy Playing!!");
            mainMenu._ProfilePic = Add<Image>("ProfilePic", menu.transform);
            mainMenu._ProfileImageLoader = Add<CImageLoader>("ProfileImageLoader", menu.transform);
            // The loader is pointed at the same Image that is shown as the profile picture.
            mainMenu._ProfileImageLoader._Image = mainMenu._ProfilePic;
            Fill(mainMenu);

            GameObject boots = ScreenPrefab("BootSelection", prefabs, out Bootselection bootselection);
            // Buttons are made in this order and mapped to fields by index below, so names and
            // fields do not follow the same numbering. BootOption8 becomes _boot25L, BootOption7
            // becomes _boot50L, BootOption6 becomes _boot1Cr and BootOption5 becomes _boot2Cr.
            string[] normalBoots = { "BootOption1", "BootOption2", "BootOption3", "BootOption4", "BootOption8", "BootOption7", "BootOption6", "BootOption5" };
            Button[] normal = new Button[normalBoots.Length];
            for (int i = 0; i < normalBoots.Length; i++)
            {
                normal[i] = ButtonOf(Button(normalBoots[i], boots.transform));
            }
            bootselection._boot1k = normal[0];
            bootselection._boot10k = normal[1];
            bootselection._boot50k = normal[2];
            bootselection._boot5L = normal[3];
            bootselection._boot25L = normal[4];
            bootselection._boot50L = normal[5];
            bootselection._boot1Cr = normal[6];
            bootselection._boot2Cr = normal[7];
            Button("Close", boots.transform);

            GameObject boots2020 = ScreenPrefab("BootSelection2020", prefabs, out Bootselection bootselection2020);
            // The second boot screen uses the same Bootselection type with this flag set, and only
            // its 2020 fields are wired.
            bootselection2020._isTwentyTwenty = true;
            bootselection2020._boot_2020_1Cr = ButtonOf(Button("BootOption2020_1", boots2020.transform));
            bootselection2020._boot_2020_4Cr = ButtonOf(Button("BootOption2020_4", boots2020.transform));
            bootselection2020._boot_2020_8Cr = ButtonOf(Button("BootOption2020_8", boots2020.transform));
            bootselection2020._boot_2020_16Cr = ButtonOf(Button("BootOption2020_16", boots2020.transform));
            bootselection2020._boot_2020_32Cr = ButtonOf(Button("BootOption2020_32", boots2020.transform));
            Button("Close", boots2020.transform);

            GameObject privateTable = ScreenPrefab("PrivateTable", prefabs, out PrivateTableUI privateTableUI);
            privateTableUI._TableIdField = Add<InputField>("TableId", privateTable.transform);
            privateTableUI._BootValueArray = new[] { 1000, 5000, 10000, 50000, 100000 };
            foreach (string name in new[] { "JoinTable", "CreateTable", "IncreaseBoot", "ReduceBoot", "Close" })
            {
                Button(name, privateTable.transform);
            }
            Fill(privateTableUI);

            GameObject bonus = ScreenPrefab("BonusPopUp", prefabs, out BonusPopUp bonusPopUp);
            bonusPopUp._textBonusValue = Text("textBonusValue", bonus.transform, "1000");
            Button("Collect", bonus.transform);
            Fill(bonusPopUp);

            GameObject exit = ScreenPrefab("ExitConfirmation", prefabs, out ExitConfirmationPopupHandler exitPopup);
            Button("No", exit.transform);
            Button("Yes", exit.transform);
            Button("Update", exit.transform);

            GameObject insufficient = ScreenPrefab("InsufficientChips", prefabs, out InsufficientChips insufficientChips);
            Button("Buy", insufficient.transform);
            Button("Retry", insufficient.transform);

            // "LogIn" is the starting screen. The store and settings screens are built inline
            // here, so each scene gets its own copies.
            Canvases("LogIn", logIn, menu, boots, boots2020, privateTable, StoreScreen(prefabs), bonus, SettingsScreen(prefabs), exit, insufficient);
            Services(true);
        }

        #endregion

        #region Gameplay

        static void BuildGameplay()
        {
            // The gameplay scene builds its own prefab root, settings screen and store screen;
            // nothing is shared with the menu scene.
            Transform prefabs = Node("Prefabs", null, false).transform;
            Canvases("GameArea", GameAreaScreen(prefabs), PauseScreen(prefabs), SettingsScreen(prefabs), ConnectionScreen(prefabs), VersionScreen(prefabs), StoreScreen(prefabs));
            Services(false);

            CardsManager cards = Add<CardsManager>("CardsManager", null);
            cards._arrAllCardsData = new List<CardData>();
            GameObject cardMeshes = Node("Cards", prefabs);
            // Four suits times values 2 to 14 give 52 entries, and one Closed card with value 0
            // follows, so the list holds 53 cards. Card mesh objects are named like "Heart_14".
            foreach (eCARD_TYPE suit in new[] { eCARD_TYPE.Spade, eCARD_TYPE.Heart, eCARD_TYPE.Diamond, eCARD_TYPE.Club })
            {
                for (int value = 2; value <= 14; value++)
                {
                    cards._arrAllCardsData.Add(Card(cardMeshes.transform, suit, value));
                }
            }
            cards._arrAllCardsData.Add(Card(cardMeshes.transform, eCARD_TYPE.Closed, 0));

            GameBGscaling background = Add<GameBGscaling>("TableBackground", null);
            background._Xscale = 1f;
            background._Yscale = 1f;
            background.transform.localScale = new Vector3(1, 1, 0.0604f);
            GameObject table = Node("Table", null);

            TeenPattiGameplayHandler gameplay = Add<TeenPattiGameplayHandler>("TeenPattiGameplayHandler", null);
            // Seat 1 is the player's own seat. The other four get seats 2 to 5 with the positions
            // in listed order; for example, Player3 sits at seat 3 at (-0.4, 0.25).
            gameplay._selfPlayerHandler = Seat<SelfPlayerHandler>("Player1", 1, new Vector3(0, -0.3f, 0), table.transform, gameplay);
            Vector3[] positions = { new Vector3(-0.5f, -0.1f, 0), new Vector3(-0.4f, 0.25f, 0), new Vector3(0.4f, 0.25f, 0), new Vector3(0.5f, -0.1f, 0) };
            for (int i = 0; i < 4; i++)
            {
                gameplay._arrOtherPlayers.Add(Seat<OtherPlayerHandler>("Player" + (i + 2), i + 2, positions[i], table.transform, gameplay));
            }

            ChipsOnTableHandler chips = Add<ChipsOnTableHandler>("ChipsOnTable", table.transform);
            // This is wired before Fill, so the background node is not replaced by a blank one.
            chips._bgForChipsValue = Node("bgForChipsValue", chips.transform);
            Fill(chips);
            gameplay._ChipsOnTableHandler = chips;
            gameplay._textChipsOnTheTable = Add<TextMesh>("textChipsOnTheTable", table.transform);

            StartHandPlayerDisplayHandler startHand = Add<StartHandPlayerDisplayHandler>("StartHandPlayerDisplay", table.transform);
            Fill(startHand);

            gameplay._goMoneyWithCoin = Coin(prefabs);
            // One burst object is shared by all three show indicators.
            GameObject burst = Node("Burst", prefabs);
            burst.AddComponent<ParticleSystem>();
            gameplay._goShowIndicator = Indicator("ShowIndicator", prefabs, burst);
            gameplay._goNormalShowBomb = Indicator("NormalShowBomb", prefabs, burst);
            gameplay._goForcedShowBomb = Indicator("ForcedShowBomb", prefabs, burst);
            gameplay._showTimeIndicatorFor2020 = Node("ShowTimeIndicatorFor2020", table.transform);

            NetworkInterfaceHandler network = Add<NetworkInterfaceHandler>("NetworkInterfaceHandler", null);
            network.socket = network.gameObject.AddComponent<SocketIOComponent>();
            network.socket.url = "ws://" + ServerHost + ":" + ServerPort + "/socket.io/?EIO=3&transport=websocket";
        }

        static CardData Card(Transform parent, eCARD_TYPE suit, int value)
        {
            // The node is named from suit and value, for example "Spade_2", and holds a
            // MeshRenderer as the card's mesh.
            GameObject mesh = Node(suit + "_" + value, parent);
            mesh.AddComponent<MeshRenderer>();
            return new CardData { _cardMesh = mesh, _eCardType = suit, _iCardValue = value };
        }

        static GameObject Coin(Transform prefabs)
        {
            MoneyWithCoinHandler coin = Add<MoneyWithCoinHandler>("MoneyWithCoin", prefabs);
            Fill(coin);
            return coin.gameObject;
        }

        static GameObject Indicator(string name, Transform prefabs, GameObject burst)
        {
            ForcedShowIndicatorHandler indicator = Add<ForcedShowIndicatorHandler>(name, prefabs);
            // The burst is wired by hand before Fill, which then fills only what is still empty.
            indicator._BurstParticle = burst;
            Fill(indicator);
            return indicator.gameObject;
        }

        static T Seat<T>(string name, int seat, Vector3 position, Transform table, TeenPattiGameplayHandler gameplay) where T : PlayerHandlerBase
        {
            GameObject go = Node(name, table);
            // The same position places the seat and marks where its coins go.
            go.transform.localPosition = position;
            go.AddComponent<MeshRenderer>();
            T player = go.AddComponent<T>();
            player._iSeatingPositionID = seat;
            // Only seat 1 counts as the player's own.
            player._isSelf = seat == 1;
            player._gameplayHandler = gameplay;
            player._vPositionForCoinsPlacement = position;
            player._meshRenderer = go.GetComponent<MeshRenderer>();
            // The timer starts inactive; Commands.Show treats it being active as the seat's turn.
            player._timefillHandler = Add<TimerFill>("TimerFill", go.transform, false);
            player._PlayerPicRenderer = Add<MeshRenderer>("PlayerPic", go.transform);
            player._SpeechBubble = Bubble("SpeechBubble", go.transform);
            player._BlindStateIndicator = Bubble("BlindStateIndicator", go.transform);
            player._previousStepDisplayHandler = Add<PlayerPreviousStepIndicator>("PreviousStep", go.transform, false);
            Fill(player._previousStepDisplayHandler);
            GameObject showIndicator = Node("ShowIndicator", go.transform);
            showIndicator.AddComponent<SpriteRenderer>();
            showIndicator.AddComponent<ShowIndicatorHandler>();
            player._imgShowIndicatorHandler = showIndicator;
            // The hidden objects are created inactive, then each is looked up by name among the
            // seat's direct children to wire its field. Every seat gets a WhiteFlash, but only the
            // player's own seat wires it.
            foreach (string hidden in new[] { "ConnectionLostStatus", "WinnerStateTexture", "winningParticleEffect", "imgCardsBlindIndicator", "imgCardsSeenIndicator", "imgCardsPackedIndicator", "imgDindicator", "WhiteFlash" })
            {
                Node(hidden, go.transform, false);
            }
            player._ConnectionLostStatus = go.transform.Find("ConnectionLostStatus").gameObject;
            player._WinnerStateTexture = go.transform.Find("WinnerStateTexture").gameObject;
            player._winningParticleEffect = go.transform.Find("winningParticleEffect").gameObject;
            player._imgCardsBlindIndicator = go.transform.Find("imgCardsBlindIndicator").gameObject;
            player._imgCardsSeenIndicator = go.transform.Find("imgCardsSeenIndicator").gameObject;
            player._imgCardsPackedIndicator = go.transform.Find("imgCardsPackedIndicator").gameObject;
            player._imgDindicator = go.transform.Find("imgDindicator").gameObject;
            if (player is SelfPlayerHandler self)
            {
                self._WhiteFlash = go.transform.Find("WhiteFlash").gameObject;
            }
            // Fill runs last, so only fields not wired above get placeholders.
            Fill(player);
            return player;
        }

        static SpeechBubble Bubble(string name, Transform parent)
        {
            // The bubble starts inactive, while the emoji renderer created beside it is active.
            GameObject go = Node(name, parent, false);
            go.AddComponent<SpriteRenderer>();
            SpeechBubble bubble = go.AddComponent<SpeechBubble>();
            bubble._EmojiArray = new Sprite[EmojiMessages.Length];
            // Sprites are named after the messages in order, so sprite i matches chat message i.
            for (int i = 0; i < EmojiMessages.Length; i++)
            {
                bubble._EmojiArray[i] = BlankSprite(EmojiMessages[i]);
            }
            // The emoji sits beside the bubble: ShowText shows an emoji without activating the bubble.
            bubble._Emoji = Node(name + "Emoji", parent).AddComponent<SpriteRenderer>();
            Fill(bubble);
            return bubble;
        }

        static GameObject GameAreaScreen(Transform prefabs)
        {
            GameObject go = ScreenPrefab("GameArea", prefabs, out GameAreaUI area);
            Transform all = Node("allUIelements", go.transform).transform;
            area._allUIelements = all.gameObject;
            // Buttons go under allUIelements. Some fields take the GUIItemButton, and the others
            // take the Unity Button on it, as their types require.
            area._btnSeeCards = Button("SeeCards", all);
            area._btnShow = Button("Show", all);
            area._btnSideShow = Button("SideShow", all);
            area._btnForcedShow = Button("ForceShow", all);
            area._btnDouble = ButtonOf(Button("Double", all));
            area._btnPlus = ButtonOf(Button("plusChips", all));
            area._btnMinus = ButtonOf(Button("minusChips", all));
            area._btnChaal = ButtonOf(Button("Chaal", all));
            area._btnBlind = ButtonOf(Button("Blind", all));
            foreach (string name in new[] { "Pack", "Chat", "Pause", "Settings" })
            {
                Button(name, all);
            }
            // The default action markers start hidden.
            area._DefaultPack = Node("DefaultPack", all, false);
            area._DefaultChaal = Node("DefaultChaal", all, false);
            area._DefaultBlind = Node("DefaultBlind", all, false);

            // The side show popup starts hidden and holds its message text and its yes and no
            // buttons.
            area._popupSideShowAcceptanceDialog = Node("popupSideShowAcceptanceDialog", go.transform, false);
            area._textSideShowDisplayMessage = Text("textSideShowDisplayMessage", area._popupSideShowAcceptanceDialog.transform);
            Button("sideshow_yes", area._popupSideShowAcceptanceDialog.transform);
            Button("sideshow_no", area._popupSideShowAcceptanceDialog.transform);

            // The chat box's buttons, wired as the inspector wires them.
            area._ChatBox = Node("ChatBox", go.transform, false);
            // Each lambda captures its own iteration's message, so each button sends its own text.
            // NetworkInterfaceHandler.Instance is read at click time, which matters because
            // BuildGameplay creates the network handler after this screen.
            foreach (string message in EmojiMessages)
            {
                GameObject emoji = Node(message, area._ChatBox.transform);
                emoji.AddComponent<Image>();
                emoji.AddComponent<Button>().onClick.AddListener(() => NetworkInterfaceHandler.Instance.SendEventChatMessage(message));
            }
            area._privateTableIDindicator = Node("privateTableIDindicator", go.transform, false);
            area._textPrivateTableID = Text("textPrivateTableID", area._privateTableIDindicator.transform);
            Fill(area);
            return go;
        }

        static GameObject PauseScreen(Transform prefabs)
        {
            GameObject go = ScreenPrefab("PauseMenu", prefabs, out PauseMenu pause);
            foreach (string name in new[] { "Menu", "Shop", "Settings", "Exit" })
            {
                Button(name, go.transform);
            }
            // Only Switch is wired to a field; the other buttons are found by name.
            pause._btnSwitchTable = ButtonOf(Button("Switch", go.transform));
            return go;
        }

        static GameObject ConnectionScreen(Transform prefabs)
        {
            GameObject go = ScreenPrefab("Canvas_ConnectionFailurePopup", prefabs, out ConnectionFailureHandler connection);
            // The "Leave" button fills the back field.
            connection._btnBack = ButtonOf(Button("Leave", go.transform));
            connection._btnRetry = ButtonOf(Button("Retry", go.transform));
            Fill(connection);
            return go;
        }

        static GameObject VersionScreen(Transform prefabs)
        {
            // The version screen reuses the exit popup handler type, with its own text and an
            // Update button.
            GameObject go = ScreenPrefab("VersionMismatch", prefabs, out ExitConfirmationPopupHandler version);
            Text("textVersionExpired", go.transform, "This version has expired. Please update the game.");
            Button("Update", go.transform);
            return go;
        }

        #endregion
    }
}
