/*
 * Drives the gameplay scene through whole table jobs. Each test enters a table, pushes server
 * events as JSON through Server.Send or Event, advances time with Frames, and then checks the
 * widgets, seat state and outgoing messages. Outgoing traffic is read back by event name: Sent
 * returns what has been sent so far, and WaitSent and Until wait for a message or a condition.
 * Seats, turns and hands are built in order by the shared helpers EnterTable, SeatTwo, StartGame,
 * OtherStep and SelfTurn, so later steps in a test rely on the state the earlier steps left
 * behind.
 */
using System.Linq;
using TeenPattiHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the gameplay scene (JOBS.md 11 to 24), against the server stand-in.</summary>
public class TableJobTests : HostTest
{
    /// <summary>
    /// Shortcut to the text of the connection popup, which several jobs use to show their status
    /// messages.
    /// </summary>
    static Text PopupText => ConnectionFailureHandler.Instance._textConnectionResponseStatus;

    /// <summary>
    /// Waits for the count-th ON_PLAYER_STEP_TAKEN message and returns it, so tests can read
    /// successive moves in order, for example Step(1) and then Step(2).
    /// </summary>
    string Step(int count)
    {
        return WaitSent("ON_PLAYER_STEP_TAKEN", count);
    }

    [Fact]
    public void ConnectsAndJoinsOrOffersRetry()
    {
        // With no join answer, the popup reads "Connecting.." at first and shows the failure text
        // once 3.5 s have passed.
        GuestToMenu();
        Click("PlayNow");
        Frames(0.1f);
        Assert.Equal("Connecting..", PopupText.text);
        Frames(3.5f);
        Assert.Equal("Connection Failed.. Try again", PopupText.text);
        Click("Retry");
        Assert.Equal("Connecting..", PopupText.text);
        // While a retry is in flight, the Retry button is hidden so that it can't be pressed
        // twice.
        Assert.False(ConnectionFailureHandler.Instance._btnRetry.gameObject.activeSelf);
        Frames(3.5f);
        Click("Leave");
        Frames(0.1f);
        Assert.NotNull(Screen("LogIn"));

        // The second half checks a successful join. The join payload carries the guest name, boot
        // value and table type as quoted strings, plus the player's own id.
        EnterTable();
        string join = Sent("ON_TABLE_JOIN")[0];
        foreach (string field in new[] { "\"name\":\"Guest\"", "\"bootValue\":\"0\"", "\"tableType\":\"0\"", "\"currentversion\":\"1.0\"" })
        {
            Assert.Contains(field, join);
        }
        Assert.Contains("\"facebookID\":\"" + SelfPlayerProfileDataHandler.Instance.getPlayerID() + "\"", join);
        Until(() => !ConnectionFailureHandler.Instance.gameObject.activeSelf, "popup hidden");
    }

    [Fact]
    public void PlayersAreSeatedInTheirSlots()
    {
        EnterTable();
        // Self sits at seat 3. The asserts show the other seats laid out from there: seat 5 goes
        // to slot 1, seat 1 to slot 2 and seat 2 to slot 3. Seat 4 later goes to slot 0.
        Event("SELF_ON_TABLE_JOIN", "{\"TableID\":1,\"id\":\"Guest\",\"seatingIndex\":3,\"tableState\":1,\"ChipsPerHand\":\"1000\",\"ChipsOnTable\":\"0\",\"clients\":["
            + Client("Guest", 3, 0) + "," + Client("VeryLongName123", 5, 0, false, "1234567") + "," + Client("Bob", 1, 0) + "," + Client("Gone", 2, 4) + "]}",
            () => Self.gameObject.activeSelf, "self seated");
        Assert.Equal("Guest", Self._textPlayerName.text);
        Assert.Equal(3, Self._iNetworkSeatingPositionID);
        // A name longer than the display width is cut to its first eight characters followed by
        // "..", so "VeryLongName123" becomes "VeryLong..".
        Assert.Equal("VeryLong..", Table._arrOtherPlayers[1]._textPlayerName.text);
        Assert.Equal("Bob", Table._arrOtherPlayers[2]._textPlayerName.text);
        // The entry built with 4 as its third argument gets no visible seat, so slot 3 stays
        // hidden.
        Assert.False(Table._arrOtherPlayers[3].gameObject.activeSelf);
        // Only the entry given an extra id gets a profile picture loaded. Bob, who has no id,
        // keeps the picture object hidden.
        Assert.False(Table._arrOtherPlayers[2]._PlayerPicRenderer.gameObject.activeSelf);
        Until(() => Table._arrOtherPlayers[1]._PlayerPicRenderer.material.mainTexture != null, "profile picture");

        // A joining player is seated from the client list of the event. The players who are
        // already seated stay as they are.
        Event("ON_PLAYER_JOINING_TABLE", "{\"TableID\":1,\"id\":\"Meera\",\"seatingIndex\":4,\"tableState\":1,\"ChipsOnTable\":\"0\",\"clients\":["
            + Client("Guest", 3, 0) + "," + Client("VeryLongName123", 5, 0) + "," + Client("Bob", 1, 0) + "," + Client("Meera", 4, 0) + "]}",
            () => Table._arrOtherPlayers[0].gameObject.activeSelf, "Meera seated");
        Assert.Equal("Meera", Table._arrOtherPlayers[0]._textPlayerName.text);
    }

    [Fact]
    public void CountdownAndStartDealTheHand()
    {
        EnterTable();
        Event("SELF_ON_TABLE_JOIN", "{\"TableID\":1,\"id\":\"Guest\",\"seatingIndex\":1,\"tableState\":7,\"countdownToStart\":5,\"ChipsPerHand\":\"2000\",\"ChipsOnTable\":\"0\",\"clients\":["
            + Client("Guest", 1, 0) + "," + Client("Ravi", 2, 0) + "]}", () => SeatOf(2) != null, "seating");
        // ChipsPerHand "2000" becomes CoinsPerChaal 2000, and the label shows it in thousands as
        // "1K".
        Assert.Equal(2000, Table.CoinsPerChaal);
        Assert.Equal("1K", Area._textCoinsPerChaal.text);
        // A fractional chips value such as "1000.5" is accepted. After the deal, the label reads
        // 500 and the chips drop from 50000 to 49500.
        StartGame(2, chipsOnTable: "1000.5");
        Assert.Equal("500", Area._textCoinsPerChaal.text);
        Assert.Equal(49500, Chips);
        Assert.Equal(3, Commands.Cards(Self).Count);
        Assert.Equal(3, Commands.Cards(SeatOf(2)).Count);
        // The start-hand banner names the other player, and the dealer marker sits on self.
        Assert.True(StartHandPlayerDisplayHandler.Instance.gameObject.activeSelf);
        Assert.Equal("Ravi", StartHandPlayerDisplayHandler.Instance._textMeshPlayerName.text);
        Assert.True(Self._imgDindicator.activeSelf);
        Frames(1f);
        // The pot label updates only after about a second, once the chip animation has run.
        Assert.Equal("1K", Table._textChipsOnTheTable.text);
        Assert.False(HasTurn(SeatOf(2)));
        // Ravi's turn starts about 3.2 s after the hand starts, not at once.
        Frames(2.2f);
        Assert.True(HasTurn(SeatOf(2)));

        // A countdown that asks for a stake far above the 49500 chips held sends the player back
        // to the menu. Exactly one leave message is sent.
        Server.Send("ON_COUNTDOWN_TO_GAME_STARTED", "{\"TableID\":1,\"timeSinceCountDown\":5,\"CoinsPerChaal\":100000000}");
        Until(() => Screen("LogIn") != null, "back to the menu");
        Assert.Single(Sent("ON_LEAVE_TABLE"));
    }

    [Fact]
    public void TurnFillsTheTimerAndRunsThePresetMove()
    {
        EnterTable();
        SeatTwo();
        StartGame(2);
        Frames(3.2f);
        // Pressing Pack before self's turn only sets up a preset move. Nothing is sent until the
        // turn comes.
        Click("Pack");
        Assert.True(Area._DefaultPack.activeSelf);
        Assert.Empty(Sent("ON_PLAYER_STEP_TAKEN"));

        OtherStep(2, 0, 1);
        // When the turn passes to self, the seat shows its highlighted texture and the timer bar.
        Until(() => Self._bIsActiveHand, "self turn");
        Assert.Same(Self._highlightedStateTexture, Self._meshRenderer.material.mainTexture);
        Assert.True(Self._timefillHandler.gameObject.activeSelf);
        Frames(1.5f);
        // After 1.5 s of the turn, the timer bar's y scale has shrunk to about 0.1.
        Assert.InRange(Self._timefillHandler.transform.localScale.y, 0.08f, 0.12f);
        Assert.Empty(Sent("ON_PLAYER_STEP_TAKEN"));
        // At about 2.2 s, the turn ends and the preset pack is sent as step_type 2. The preset
        // marker is then cleared.
        Frames(0.7f);
        Assert.Contains("\"step_type\":\"2\"", Step(1));
        Assert.Equal(ePlayerState.Playing_Packed, Self.getPlayerState());
        Assert.False(Area._DefaultPack.activeSelf);
    }

    [Fact]
    public void OwnMovesPayAndAreSent()
    {
        SelfTurn();
        // The first plus click raises the stake from 1000 to 2000. A second plus click stays at
        // 2000, so the stake can't go past that cap. Minus brings it back to 1000.
        Click("plusChips");
        Assert.Equal(2000, Table.ChipsBeingModifiedBySelfPlayer);
        Click("plusChips");
        Assert.Equal(2000, Table.ChipsBeingModifiedBySelfPlayer);
        Click("minusChips");
        Assert.Equal(1000, Table.ChipsBeingModifiedBySelfPlayer);

        // A blind move is sent as step_type 6 and costs 1000 chips, taking them from 50000 to
        // 49000. It also ends self's active hand.
        Click("Blind");
        Assert.Contains("\"step_type\":\"6\"", Step(1));
        Assert.Equal(49000, Chips);
        Assert.False(Self._bIsActiveHand);

        OtherStep(2, 0, 1);
        Until(() => Self._bIsActiveHand, "self turn");
        Frames(2.2f);
        // After seeing the cards, self is no longer blind. The cards turn open about a second
        // later.
        Click("SeeCards");
        Assert.False(Self.isInBlindState());
        Assert.Equal("1K", Area._textCoinsPerChaal.text);
        Frames(1f);
        Assert.All(Commands.Cards(Self), card => Assert.Equal(eCARD_STATE.Open, card.getCardState()));
        // A chaal after seeing is sent as step_type 0 and costs another 1000, so the chips fall to
        // 48000.
        Click("Chaal");
        Assert.Contains("\"step_type\":\"0\"", Step(2));
        Assert.Equal(48000, Chips);

        OtherStep(2, 0, 1);
        Until(() => Self._bIsActiveHand, "self turn");
        Frames(2.2f);
        // Show is sent as step_type 3. Pack is still accepted afterwards and is sent as the fourth
        // step.
        Click("Show");
        Assert.Contains("\"step_type\":\"3\"", Step(3));
        Click("Pack");
        Assert.Contains("\"step_type\":\"2\"", Step(4));
        Assert.Equal(ePlayerState.Playing_Packed, Self.getPlayerState());
    }

    [Fact]
    public void DoubleAtAPrivateTable()
    {
        EnterPrivateTable();
        Frames(0.2f);
        SeatTwo();
        StartGame(1);
        Frames(5.4f);
        // At a private table, Double is offered and is sent as step_type 1. The chips end at
        // 48500.
        Click("Double");
        Assert.Contains("\"step_type\":\"1\"", Step(1));
        Assert.Equal(48500, Chips);
    }

    [Fact]
    public void OtherPlayersMovesShowOnTheTable()
    {
        EnterTable();
        SeatTwo();
        StartGame(2);
        Frames(3.2f);
        // The last two arguments to OtherStep appear as the new per-chaal amount and the pot. Here
        // the other player's 2000 step shows "2K" at the seat, and the pot label turns into "4K" a
        // second later.
        OtherStep(2, 0, 1, "2000", "4000");
        Until(() => Self._bIsActiveHand, "self turn");
        Assert.Equal(2000, Table.CoinsPerChaal);
        Assert.True(SeatOf(2)._imgCardsSeenIndicator.activeSelf);
        Assert.Equal("2K", SeatOf(2)._previousStepDisplayHandler._textHandValue.text);
        Frames(1f);
        Assert.Equal("4K", Table._textChipsOnTheTable.text);

        // A show step (type 3) from the other seat moves the table into ShowGiven. Self's cards
        // then open.
        OtherStep(2, 3, 1, "2000", "6000");
        Until(() => Table._gameState == eTeenPattiGameState.Playing_ShowGiven, "show");
        Frames(2f);
        Assert.All(Commands.Cards(Self), card => Assert.Equal(eCARD_STATE.Open, card.getCardState()));

        // With the extra trailing argument, the show-time indicator appears and is hidden again
        // within 1.2 s.
        OtherStep(2, 3, 1, "2000", "8000", 1);
        Until(() => Table._showTimeIndicatorFor2020.activeSelf, "show time indicator");
        Frames(1.2f);
        Assert.False(Table._showTimeIndicatorFor2020.activeSelf);
    }

    [Fact]
    public void SideShowIsAskedAndAnswered()
    {
        ThreeSeenPlayersAndSelfTurn();
        long chips = Chips;
        // A side show request from self names seat 1 as the requester.
        Click("SideShow");
        Assert.Contains("\"SeatingId\":\"1\"", WaitSent("ON_NORMAL_SIDE_SHOW"));

        Event("ON_RECEIVING_NORMAL_SIDE_SHOW_REQUEST", "{\"TableID\":1,\"SeatingId\":2,\"seatingIdOfOtherPlayer\":1}",
            () => Area._popupSideShowAcceptanceDialog.activeSelf, "side show dialog");
        Assert.Equal("Ravi wants to have a side show. do you accept?", Area._textSideShowDisplayMessage.text);
        Assert.Equal(chips, Chips);
        // If the dialog gets no answer for about 6 s, it rejects the request for seat 2 by itself
        // and closes.
        Frames(6.2f);
        Assert.Contains("\"SeatingId\":\"2\"", WaitSent("ON_NORMAL_SIDE_SHOW_REJECTED"));
        Assert.False(Area._popupSideShowAcceptanceDialog.activeSelf);

        Event("ON_RECEIVING_NORMAL_SIDE_SHOW_REQUEST", "{\"TableID\":1,\"SeatingId\":2,\"seatingIdOfOtherPlayer\":1}",
            () => Area._popupSideShowAcceptanceDialog.activeSelf, "side show dialog");
        // Accepting sends the acceptance message, which names self's seat as the other party.
        Click("sideshow_yes");
        Assert.Contains("\"seatingIdOfOtherPlayer\":\"1\"", WaitSent("ON_NORMAL_SIDE_SHOW_ACCEPTED"));

        OtherStep(3, 0, 1);
        // IsSideShowDoneInCurrentHand is cleared once a new turn begins, and then ForceShow
        // becomes usable.
        Until(() => !Table.IsSideShowDoneInCurrentHand, "a new turn");
        Frames(2.2f);
        Click("ForceShow");
        WaitSent("ON_FORCED_SIDE_SHOW");
    }

    [Fact]
    public void SideShowResultsPackTheLoser()
    {
        ThreeSeenPlayersAndSelfTurn();
        // An accepted side show that self wins packs the other seat. It sends a pack step for seat
        // 2, then a step that only passes the active hand.
        Server.Send("ON_RECEIVING_NORMAL_SIDE_SHOW_ACCEPTANCE", "{\"TableID\":1,\"SeatingId\":1,\"seatingIdOfOtherPlayer\":2,\"playerWins\":1}");
        string pack = Step(1);
        Assert.Contains("\"SeatingId\":\"2\"", pack);
        Assert.Contains("\"step_type\":\"2\"", pack);
        Assert.Contains("\"onlypasstheactivehand\":\"100\"", Step(2));
        Assert.Equal(ePlayerState.Playing_Packed, Table._arrOtherPlayers[0].getPlayerState());

        // A rejected side show goes on as an ordinary chaal step, which also carries the
        // hand-passing marker.
        Server.Send("ON_RECEIVING_NORMAL_SIDE_SHOW_REJECTED", "{\"TableID\":1,\"SeatingId\":1,\"seatingIdOfOtherPlayer\":3}");
        string chaal = Step(3);
        Assert.Contains("\"step_type\":\"0\"", chaal);
        Assert.Contains("\"onlypasstheactivehand\":\"100\"", chaal);

        long chips = Chips;
        // The pot is set to 40000, and the forced side show then takes exactly 1400 chips from
        // self.
        Table.ChipsOnTheTable = 40000;
        Event("ON_RECEIVING_FORCED_SIDE_SHOW", "{\"TableID\":1,\"SeatingId\":1,\"seatingIdOfOtherPlayer\":3,\"playerWins\":0}",
            () => Chips != chips, "forced side show paid");
        Assert.Equal(chips - 1400, Chips);
    }

    [Fact]
    public void WinnerTakesThePot()
    {
        EnterTable();
        SeatTwo();
        StartGame(2);
        long chips = Chips;
        // A win announcement moves the table into AwardingWinner and shows the amount won in the
        // pot label.
        Event("ON_PLAYER_WINNING_TABLE", "{\"TableID\":1,\"name\":\"Guest\",\"seatingIndex\":1,\"winningChips\":\"5000\"}",
            () => Table._textChipsOnTheTable.text == "5K", "pot shown");
        Assert.Equal(eTeenPattiGameState.Playing_AwardingWinner, Table._gameState);
        Frames(2.2f);
        Assert.True(Self._WinnerStateTexture.activeSelf);
        Event("ON_COUNTDOWN_TO_GAME_STARTED", "{\"TableID\":1,\"timeSinceCountDown\":5,\"CoinsPerChaal\":1000}",
            () => Table._gameState == eTeenPattiGameState.Playing_In_TimeCounter, "countdown");
        // The winnings are paid out only between about 2.3 s and 3 s after the countdown starts,
        // and they add exactly 5000.
        Frames(2.3f);
        Assert.Equal(chips, Chips);
        Frames(0.7f);
        Assert.Equal(chips + 5000, Chips);
    }

    [Fact]
    public void ChatIsSentAndShown()
    {
        EnterTable();
        SeatTwo();
        Click("Chat");
        // A quick-chat button sends its own label as the message, together with self's seat index.
        Click("cool");
        string chat = WaitSent("RECEIVE_USER_CHAT_MESSAGE");
        Assert.Contains("\"message\":\"cool\"", chat);
        Assert.Contains("\"seatingIndex\":\"1\"", chat);

        SpeechBubble bubble = SeatOf(2)._SpeechBubble;
        Event("ON_USER_CHAT_MESSAGE", "{\"TableID\":1,\"seatingIndex\":\"2\",\"message\":\"hello there my friend how are you\"}",
            () => bubble.gameObject.activeSelf, "bubble");
        // A long chat message is broken into two lines before " how are you".
        Assert.Equal("hello there my friend\n how are you", bubble._Text.text);

        // A message that matches an emoji name shows the emoji, here the fifth sprite, instead of
        // text. The emoji is fully visible after about 0.6 s.
        Event("ON_USER_CHAT_MESSAGE", "{\"TableID\":1,\"seatingIndex\":\"1\",\"message\":\"love\"}",
            () => Self._SpeechBubble._Emoji.sprite == Self._SpeechBubble._EmojiArray[4], "emoji");
        Frames(0.6f);
        Assert.True(Self._SpeechBubble._Emoji.color.a > 0.9f);
        Assert.True(Self._SpeechBubble._Emoji.gameObject.activeInHierarchy);
    }

    [Fact]
    public void LeavingPlayersFreeTheirSeats()
    {
        ThreeSeenPlayersAndSelfTurn();
        // The connection-lost marker is switched on and off by seat index only.
        Event("ON_SOME_PLAYER_LOST_CONNECTION", "{\"tableID\":1,\"seatingIndex\":3}", () => SeatOf(3)._ConnectionLostStatus.activeSelf, "lost marker");
        Event("ON_SOME_PLAYER_CONNECTING_BACK_AFTER_CON_LOST", "{\"tableID\":1,\"seatingIndex\":3}", () => !SeatOf(3)._ConnectionLostStatus.activeSelf, "back marker");

        OtherStep(1, 6, 2);
        Until(() => HasTurn(SeatOf(2)), "Ravi's turn");
        // When the player who has the turn disconnects, the seat is freed and the turn moves to
        // the seat named in nextHand.
        Event("USER_DISCONNECTED", "{\"tableID\":1,\"name\":\"Ravi\",\"seatingIndex\":2,\"nextHand\":3}", () => SeatOf(2) == null, "seat freed");
        Assert.False(Table._arrOtherPlayers[0].gameObject.activeSelf);
        Assert.True(HasTurn(SeatOf(3)));

        // A disconnect for self's own seat, with nextHand -1, returns the player to the menu.
        Server.Send("USER_DISCONNECTED", "{\"tableID\":1,\"name\":\"Guest\",\"seatingIndex\":1,\"nextHand\":-1}");
        Until(() => Screen("LogIn") != null, "back to the menu");
    }

    [Fact]
    public void PrivateTableAnswersReachThePopup()
    {
        EnterPrivateTable();
        // The code of the private table is shown in the game area once the table is created.
        Event("SELF_ON_PRIVATE_TABLE_CREATED", "{\"tableName\":\"AB12\"}", () => Area._privateTableIDindicator.activeSelf, "table id");
        Assert.Equal("Table id is :  AB12", Area._textPrivateTableID.text);
        Click("Pause");
        Frames(0.1f);
        // Switching tables is not offered at a private table.
        Assert.False(ButtonNamed("Switch").interactable);
        Click("Menu");

        // A full-table message replaces the popup text and disables Retry. It stays shown after
        // the 3.5 s in which a plain connection attempt would have failed.
        Event("SELF_ON_PRIVATE_TABLE_FULL", "{\"tableFullMessage\":\"This table is full\"}", () => PopupText.text == "This table is full", "full message");
        Assert.False(ButtonNamed("Retry").interactable);
        Frames(3.5f);
        Assert.Equal("This table is full", PopupText.text);
        Event("SELF_ON_PRIVATE_TABLE_NOT_FOUND", "{\"tableFullMessage\":\"No table with that id\"}", () => PopupText.text == "No table with that id", "not found message");
        Click("Leave");
        Frames(0.1f);
        Assert.NotNull(Screen("LogIn"));
    }

    [Fact]
    public void PauseMenuSwitchesAndExits()
    {
        EnterTable();
        SeatTwo();
        Escape();
        Assert.NotNull(Screen("PauseMenu"));
        Click("Menu");
        Frames(0.1f);
        Assert.Null(Screen("PauseMenu"));

        Escape();
        Assert.NotNull(Screen("PauseMenu"));
        // Calling the game-area callback with its Settings button closes the pause menu and opens
        // the settings screen.
        GUIItem gameAreaSettings = Screen("GameArea").GetComponentsInChildren<GUIItemButton>().First(item => item.name == "Settings");
        Area.OnButtonCallBack(gameAreaSettings);
        Frames(0.1f);
        Assert.Null(Screen("PauseMenu"));
        Assert.NotNull(Screen("Settings"));
        Click("Close");

        Click("Pause");
        Frames(0.1f);
        // Switch leaves the table, then sends a second join about half a second later, and the
        // pause menu ends up closed.
        Click("Switch");
        Escape();
        WaitSent("ON_LEAVE_TABLE");
        Frames(0.6f);
        WaitSent("ON_TABLE_JOIN", 2);
        Assert.Null(Screen("PauseMenu"));

        Click("Pause");
        Frames(0.1f);
        // Exit sends a second leave message and returns to the menu.
        Click("Exit");
        WaitSent("ON_LEAVE_TABLE", 2);
        Frames(0.1f);
        Assert.NotNull(Screen("LogIn"));
    }

    [Fact]
    public void ExpiredVersionAsksForAnUpdate()
    {
        EnterTable();
        // An expired-version event opens the update popup. Pressing Update asks the app to quit.
        Event("ON_VERSION_EXPIRED", "{}", () => Screen("VersionMismatch") != null, "version popup");
        Frames(0.1f);
        Click("Update");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void ResumeAppliesTheTableStatus()
    {
        EnterTable();
        SeatTwo();
        StartGame(2);
        // When the app resumes, it asks the server for the table status using the current table
        // id.
        EngineLoop.RaiseApplicationPause(false);
        Assert.Contains("\"tableID\":\"1\"", WaitSent("UPDATE_TABLE_STATUS"));
        // The status snapshot puts self's seat back in the hand, with its pot and cards, and gives
        // self the active turn.
        Event("CURRENT_TABLE_STATUS", "{\"TableID\":1,\"tableState\":5,\"ChipsPerHand\":\"2000\",\"ChipsOnTable\":\"3000\",\"ActiveHand\":1,\"players\":["
            + Client("Guest", 1, 1, true) + "]}", () => Self._bIsActiveHand, "self turn");
        Assert.Equal(3000, Table.ChipsOnTheTable);
        Assert.Equal(3, Commands.Cards(Self).Count);

        Server.Send("ON_COUNTDOWN_TO_GAME_STARTED", "{\"TableID\":1,\"timeSinceCountDown\":5,\"CoinsPerChaal\":1000}");
        // A status snapshot that arrives during a countdown still puts the turn back. The pot
        // "4000.5" is read as 4000, and the start counter text is cleared.
        Event("CURRENT_TABLE_STATUS", "{\"TableID\":1,\"tableState\":5,\"ChipsPerHand\":\"2000\",\"ChipsOnTable\":\"4000.5\",\"ActiveHand\":1,\"players\":["
            + Client("Guest", 1, 1, true) + "]}", () => Table.ChipsOnTheTable == 4000 && Self._bIsActiveHand, "resumed turn");
        Frames(1.5f);
        Assert.Equal(string.Empty, Area._textGameStartCounter.text);

        // After quitting sends its leave message, a status snapshot that shows self in state 4
        // still ends at the menu.
        EngineLoop.RaiseApplicationQuit();
        WaitSent("ON_LEAVE_TABLE");
        Server.Send("CURRENT_TABLE_STATUS", "{\"TableID\":1,\"tableState\":5,\"ChipsPerHand\":\"2000\",\"ChipsOnTable\":\"3000\",\"ActiveHand\":2,\"players\":["
            + Client("Guest", 1, 4) + "]}");
        Until(() => Screen("LogIn") != null, "back to the menu");
    }
}
