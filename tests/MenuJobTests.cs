/*
 * Runs each main-menu job end to end: guest or Facebook login, joining tables, and the boot,
 * private table, store, bonus, settings and exit screens. Each test starts from StartMenu or
 * GuestToMenu on a clean harness and clicks buttons by name. It then checks which screens are
 * open, the texts on MainMenu and the chips in SelfPlayerProfileDataHandler. Tests that join a
 * table start the server first, because the join is checked through the payload the client sends.
 */
using System;
using System.Linq;
using TeenPattiHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the menu scene (JOBS.md 1 to 10).</summary>
public class MenuJobTests : HostTest
{
    [Fact]
    public void GuestLoginShowsGuestAndFreeChips()
    {
        GuestToMenu();
        Assert.Null(Screen("LogIn"));
        Assert.Equal("Guest", MainMenu.Instance._Name.text);
        Assert.Equal("50K", MainMenu.Instance._textPlayerChips.text);
        Assert.StartsWith("Guest", SelfPlayerProfileDataHandler.Instance.getPlayerID());

        // A second guest login on the same prefs is expected to leave the balance at 50K, not
        // grant it again.
        GuestToMenu();
        Assert.Equal("50K", MainMenu.Instance._textPlayerChips.text);
    }

    [Fact]
    public void FacebookLoginSignsInOrBringsThePopupBack()
    {
        StartMenu();
        GameObject popup = Screen("LogIn").GetComponent<LogInScreen>()._PopUp.gameObject;
        // The constructor has cleared the identity variables, so Facebook login is expected to
        // fail, bring the popup back and keep LogIn open.
        Click("FacebookLogin");
        Frames(1f);
        Assert.True(popup.activeSelf);
        Assert.NotNull(Screen("LogIn"));

        Environment.SetEnvironmentVariable("TEENPATTI_FB_ID", "1234567");
        Environment.SetEnvironmentVariable("TEENPATTI_FB_NAME", "Asha");
        Click("FacebookLogin");
        // With the variables set, login goes through; Until waits in real time for the menu.
        Until(() => Screen("EntryMainMenu") != null, "main menu");
        Frames(0.2f);
        Assert.Null(Screen("LogIn"));
        Assert.Equal("1234567", SelfPlayerProfileDataHandler.Instance.getPlayerID());
        Assert.True(CFacebookHelper.Instance._LoggedIn);
        Assert.True(MainMenu.Instance._FacebookLogOut.gameObject.activeSelf);
        Assert.Equal("Asha", MainMenu.Instance._Name.text);
    }

    [Fact]
    public void MainMenuSignInAndOut()
    {
        GuestToMenu();
        Environment.SetEnvironmentVariable("TEENPATTI_FB_ID", "1234567");
        Environment.SetEnvironmentVariable("TEENPATTI_FB_NAME", "Asha");
        Click("FBLogIn");
        Frames(0.5f);
        Assert.Equal("Asha", MainMenu.Instance._Name.text);
        Assert.Equal("1234567", SelfPlayerProfileDataHandler.Instance.getPlayerID());
        Assert.False(MainMenu.Instance._FacebookLogIn.gameObject.activeSelf);

        // Logging out is expected to fall back to the guest name and show the log-in button again.
        Click("FBLogOut");
        Frames(0.1f);
        Assert.Equal("Guest", MainMenu.Instance._Name.text);
        Assert.True(MainMenu.Instance._FacebookLogIn.gameObject.activeSelf);
        Assert.False(CFacebookHelper.Instance._LoggedIn);
    }

    [Fact]
    public void PlayNowJoinsOrOffersChips()
    {
        StartServer();
        GuestToMenu();
        // With false, the amount is taken off: 50000 less (50000 − 500) leaves 500. That is too
        // few for PlayNow, which brings up InsufficientChips.
        SelfPlayerProfileDataHandler.Instance.AddChipsOnToTheServer(Chips - 500, false);
        Click("PlayNow");
        Frames(0.1f);
        Assert.NotNull(Screen("InsufficientChips"));
        Click("Buy");
        Frames(0.1f);
        Assert.NotNull(Screen("StorePage"));
        Assert.Null(Screen("InsufficientChips"));
        Click("Close");
        Click("PlayNow");
        Frames(0.1f);
        Click("Retry");
        Frames(0.1f);
        Assert.Null(Screen("InsufficientChips"));

        // Adding 1 with true makes 501, which is enough; the join payload names table type "0".
        SelfPlayerProfileDataHandler.Instance.AddChipsOnToTheServer(1, true);
        Click("PlayNow");
        string join = WaitSent("ON_TABLE_JOIN");
        Assert.NotNull(Table);
        Assert.NotNull(Screen("GameArea"));
        Assert.Contains("\"tableType\":\"0\"", join);
    }

    [Fact]
    public void BootSelectionFollowsTheChips()
    {
        StartServer();
        GuestToMenu();
        Click("NoLimitTable");
        Frames(0.1f);
        // At 50K the third boot is open and the fourth closed. Choosing the third still ends in
        // the red not-enough-chips note instead of a join.
        Assert.True(ButtonNamed("BootOption3").interactable);
        Assert.False(ButtonNamed("BootOption4").interactable);
        Click("BootOption3");
        Frames(0.1f);
        Assert.Null(Screen("BootSelection"));
        Assert.Equal(GameConstants._strNotEnoughChips, MainMenu.Instance._textNote.text);
        Assert.Equal(Color.red, MainMenu.Instance._textNote.color);

        Click("NoLimitTable");
        // Escape closes only the boot selection; it is not expected to go on to the exit
        // confirmation.
        Escape();
        Assert.Null(Screen("BootSelection"));
        Assert.Null(Screen("ExitConfirmation"));
        Click("2020");
        Frames(0.1f);
        Assert.False(ButtonNamed("BootOption2020_1").interactable);
        Click("Close");
        Frames(0.1f);
        Assert.Null(Screen("BootSelection2020"));

        Click("NoLimitTable");
        Click("BootOption2");
        string join = WaitSent("ON_TABLE_JOIN");
        // The second no-limit boot joins with boot 20000 and table type "1", where PlayNow sends
        // "0".
        Assert.Contains("\"bootValue\":\"20000\"", join);
        Assert.Contains("\"tableType\":\"1\"", join);
    }

    [Fact]
    public void PrivateTableCreatesAndJoins()
    {
        StartServer();
        GuestToMenu();
        Click("PrivateTable");
        Frames(0.1f);
        PrivateTableUI ui = Screen("PrivateTable").GetComponent<PrivateTableUI>();
        Click("ReduceBoot");
        // One ReduceBoot is expected to leave 1000, and six IncreaseBoot clicks 100000, which the
        // create request carries.
        Assert.Equal("1000", ui._BootValue.text);
        for (int i = 0; i < 6; i++)
        {
            Click("IncreaseBoot");
        }
        Assert.Equal("100000", ui._BootValue.text);
        Click("CreateTable");
        Assert.Contains("\"bootValue\":\"100000\"", WaitSent("ON_PRIVATE_TABLE_CREATE"));

        // Reloading the menu scene and logging in again gives a fresh menu for the join half of
        // the test.
        UnityEngine.SceneManagement.SceneManager.LoadScene("EntryMainMenu");
        Frames(0.3f);
        Click("Guest");
        Frames(0.2f);
        Click("PrivateTable");
        Escape();
        Assert.Null(Screen("PrivateTable"));
        Click("PrivateTable");
        // The typed id is expected to go out unchanged as tableName.
        Commands.Type("TableId", "AB12");
        Click("JoinTable");
        Assert.Contains("\"tableName\":\"AB12\"", WaitSent("ON_PRIVATE_TABLE_JOIN"));
    }

    [Fact]
    public void StoreOpensAndCloses()
    {
        GuestToMenu();
        Click("BuyChips");
        Frames(0.1f);
        Click("Option1");
        // Option1 is expected to leave the guest balance at 50000.
        Assert.Equal(50000, Chips);
        Click("Close");
        Frames(0.1f);
        Assert.Null(Screen("StorePage"));
        Click("BuyChips");
        Escape();
        Assert.Null(Screen("StorePage"));
        Assert.Null(Screen("ExitConfirmation"));
    }

    [Fact]
    public void LoyaltyBonusIsCollected()
    {
        PlayerPrefs.SetInt("DailyBonusActive", 1);
        // A target one second in the past makes the bonus due, so the timer reads COLLECT.
        PlayerPrefs.SetString("DailyBonus_TimeStampTarget", Convert.ToString(DateTime.Now.AddSeconds(-1)));
        GuestToMenu();
        GameObject loyalty = GameObject.Find("Loyalty");
        Assert.Equal("COLLECT", loyalty.GetComponent<BonusTimer>()._TimerText.text);
        Click("Loyalty");
        Frames(0.1f);
        Assert.False(loyalty.GetComponent<Button>().interactable);
        Assert.NotEqual("COLLECT", loyalty.GetComponent<BonusTimer>()._TimerText.text);
        Click("Collect");
        Frames(0.1f);
        Assert.Null(Screen("BonusPopUp"));
        // Collecting moves the balance from 50000 to 51000, shown as 51K.
        Assert.Equal(51000, Chips);
        Assert.Equal("51K", MainMenu.Instance._textPlayerChips.text);
    }

    [Fact]
    public void SettingsShowProfileAndSwitchSound()
    {
        GuestToMenu();
        Click("Settings");
        Frames(0.1f);
        Settings settings = Screen("Settings").GetComponent<Settings>();
        Assert.Equal("Guest", settings._Name.text);
        Assert.Equal(SelfPlayerProfileDataHandler.Instance.getPlayerID(), settings._playerID.text);
        Assert.Equal("50K", settings._textPlayerChips.text);

        AudioSource audio = SoundsHandler.instance.GetComponent<AudioSource>();
        Click("Sound");
        // GetInt's default of 1 reads an unset key as on, so 0 proves the click wrote the off
        // state.
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1));
        AudioClip before = audio.lastPlayed;
        SoundsHandler.instance.PlaySound(eSoundEventType.StartGame);
        // With sound off, PlaySound is expected to leave AudioSource.lastPlayed unchanged.
        Assert.Same(before, audio.lastPlayed);
        Click("Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn", 1));
        Click("VibrationValue");
        Assert.Equal(0, PlayerPrefs.GetInt("VibrationOn", 1));
        Click("Close");
        Frames(0.1f);
        Assert.Null(Screen("Settings"));
    }

    [Fact]
    public void ExitPopupClosesOrQuits()
    {
        GuestToMenu();
        // On the menu with no popup open, Escape opens ExitConfirmation. Yes only sets
        // EngineLoop.QuitRequested, which the test reads.
        Escape();
        Assert.NotNull(Screen("ExitConfirmation"));
        Click("No");
        Frames(0.1f);
        Assert.Null(Screen("ExitConfirmation"));
        Escape();
        Assert.NotNull(Screen("ExitConfirmation"));
        Click("Yes");
        Assert.True(EngineLoop.QuitRequested);
    }
}
