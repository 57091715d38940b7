/*
 * Drives decorative components and the older screen system through the HostTest harness. Some
 * cases build one component alone with Build and step frames; others run the menu and table flow
 * against the in-process server. Each expected transform, flag or text depends on how much frame
 * time the test has run.
 */
using System.Reflection;
using TeenPattiHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// JOBS.md 25 and 26: the parts no script looks up, and the older screen system.
/// </summary>
public class EffectsTests : HostTest
{
    /// <summary>
    /// Keeps the last transform passed to each override, so a test can check that a guiButton
    /// forwards both the touch-down and the click to its UiManager.
    /// </summary>
    class RecordingUiManager : UiManager
    {
        public Transform _Clicked, _TouchedDown;

        public override void OnClickedEvent(Transform clickedButton)
        {
            _Clicked = clickedButton;
        }

        public override void OnTouchDown(Transform touchDownButton)
        {
            _TouchedDown = touchDownButton;
        }
    }

    [Fact]
    public void EffectsSitWhereTheScenesPutThem()
    {
        StartServer();
        GuestToMenu();
        CImageLoader loader = MainMenu.Instance._ProfileImageLoader;
        loader.LoadImage("http://localhost:" + Server.Port + "/blank.png");
        Until(() => loader._Image.overrideSprite != null, "picture loaded");
        Assert.Equal(1, loader._Image.overrideSprite.texture.width);

        // The width is set before PlayNow; the expected 1.5 is 1920 divided by the 1280 the
        // HostTest constructor sets.
        UnityEngine.Screen.width = 1920;
        Click("PlayNow");
        WaitSent("ON_TABLE_JOIN");
        Assert.Equal(1.5f, GameObject.Find("TableBackground").transform.localScale.x, 3);
        SeatTwo();
        ShowIndicatorHandler indicator = Self._imgShowIndicatorHandler.GetComponent<ShowIndicatorHandler>();
        // The indicator is expected to stay hidden 0.05 s after the step, show after
        // EnableIndicator, and be hidden again once about 1.2 s have run in all.
        Self.OnShowStepTaken();
        Frames(0.05f);
        Assert.False(indicator.gameObject.activeSelf);
        indicator.EnableIndicator();
        Frames(0.5f);
        Assert.True(indicator.gameObject.activeSelf);
        Frames(0.7f);
        Assert.False(indicator.gameObject.activeSelf);
    }

    [Fact]
    public void LooseEffectsMoveTurnAndShow()
    {
        AutoRotate rotate = Build.Add<AutoRotate>("Rotate", null);
        Frames(10 / 60f);
        // Ten frames of 1/60 s at the expected 5 degrees per second give about 0.83 degrees,
        // checked to two decimals.
        Assert.Equal(5f * 10 / 60, rotate.transform.localEulerAngles.z, 2);

        GlossyEffect glossy = Build.Add<GlossyEffect>("Glossy", null);
        glossy._GlossyEffect = Build.Node("Shine", glossy.transform);
        glossy._Delay = 0.2f;
        // Zero randomness fixes the delay at 0.2 s, so the shine's position after 0.7 s, and again
        // after 1.3 s, can be checked.
        glossy._DelayRandomness = 0f;
        Frames(0.2f + 0.5f);
        Assert.InRange(glossy._GlossyEffect.transform.localPosition.x, 0.9f, 1.1f);
        Frames(0.6f);
        Assert.Equal(0f, glossy._GlossyEffect.transform.localPosition.x, 3);

        GUIStaticAnimationPosition bounce = Build.Add<GUIStaticAnimationPosition>("Bounce", null);
        bounce._Curve = AnimationCurve.Linear(0, 0, 1, 1);
        Frames(0.5f);
        Assert.InRange(bounce.transform.localPosition.y, 0.9f, 1.1f);
        bounce.StopAnimating();
        Assert.Equal(0f, bounce.transform.localPosition.y);

        StepDisplayHandler display = Build.Add<StepDisplayHandler>("StepDisplay", null);
        Build.Fill(display);
        // Starting inactive shows that the handler activates the display itself. The handler is
        // non-public, so it is called by reflection. A Double step of 250000 is expected to read
        // "Chaal" and "2.5L".
        display.gameObject.SetActive(false);
        typeof(StepDisplayHandler).GetMethod("OnPlayerStepTaken", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(display, new object[] { ePlayerStepType.Double, 250000L });
        Assert.True(display.gameObject.activeSelf);
        Assert.Equal("Chaal", display._textStepType.text);
        Assert.Equal("2.5L", display._textHandValue.text);
    }

    [Fact]
    public void OlderScreenSystemLoadsScreensAndHandsOnClicks()
    {
        Transform prefabs = Build.Node("Prefabs", null, false).transform;
        ScreenHandler screens = Build.Add<ScreenHandler>("Screens", null);
        screens._Screens = new[] { Build.Add<Canvas>("A", prefabs), Build.Add<Canvas>("B", prefabs) };
        screens._Screens[0].gameObject.AddComponent<RecordingUiManager>();
        screens._Screens[1].gameObject.AddComponent<RecordingUiManager>();
        Frames(0.05f);

        GameObject a = screens.LoadScreen("A");
        Assert.Equal("A", a.name);
        // LoadScreen is expected to keep the prefab's name, parent the copy under the handler and
        // give the handler to the screen's UiManager; an unknown name gives null.
        Assert.Same(screens.transform, a.transform.parent);
        Assert.Same(screens, a.GetComponent<UiManager>()._ScreenHandler);
        Assert.Null(screens.LoadScreen("Missing"));
        Frames(0.05f);
        // Unity's overloaded == reports a destroyed object as null, which a plain reference check
        // such as Assert.Null would miss. Loading B is expected to destroy A.
        Assert.True(a != null);
        screens.DisableInput();
        Assert.False(a.GetComponent<CanvasGroup>().interactable);
        screens.EnableInput();
        Assert.True(a.GetComponent<CanvasGroup>().interactable);
        screens.LoadScreen("B");
        Frames(0.05f);
        Assert.True(a == null);

        RecordingUiManager manager = Build.Add<RecordingUiManager>("Manager", null);
        GameObject button = Build.Node("Ok", null);
        button.AddComponent<Button>();
        button.AddComponent<guiButton>()._UiManager = manager;
        Frames(0.05f);
        Click("Ok");
        Assert.Same(button.transform, manager._TouchedDown);
        Assert.Same(button.transform, manager._Clicked);

        EnterTable();
        SeatTwo();
        StartGame(2);
        // With a game running, a "seecards" button wired to an InGameGUIhandler is expected to
        // hide itself and take self out of the blind state.
        Frames(4f);
        InGameGUIhandler inGame = Build.Add<InGameGUIhandler>("InGameGUI", null);
        Build.Fill(inGame);
        GameObject seeCards = Build.Node("seecards", null);
        seeCards.AddComponent<Button>();
        seeCards.AddComponent<guiButton>()._UiManager = inGame;
        Frames(0.05f);
        Click("seecards");
        Assert.False(seeCards.activeSelf);
        Assert.False(Self.isInBlindState());
    }
}
