/*
 * Checks the rules the menu and table rely on: seat mapping, card lookup, chip display, boot
 * tiers, stake limits, refused moves, preset steps, side shows, speech bubbles, turn timers, seen
 * counts and the dealer marker. Pure functions are called directly over a range of inputs. Table
 * rules first use the HostTest flows to reach a seated game. They then drive it by clicks, server
 * events or direct calls on the handlers.
 */
using System.Collections.Generic;
using System.Linq;
using TeenPattiHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : HostTest
{
    [Fact]
    public void NetworkSeatMapsToScreenSlot()
    {
        for (int self = 1; self <= 5; self++)
        {
            for (int network = 0; network <= 6; network++)
            {
                // Only seats 1 to 5 are valid; any other seat, or self's own, maps to -1.
                // Otherwise the slot counts on from self: with self 2, network 5 gives (5-2-1+5)%5
                // = 2 and network 1 gives (1-2-1+5)%5 = 3.
                int expected = network < 1 || network > 5 || network == self ? -1 : (network - self - 1 + 5) % 5;
                Assert.Equal(expected, TeenPattiGameGenericFunctions.GetPhysicalLocationForNetworkSeatingID(network, self));
            }
        }
        // Self seats outside 1 to 5 also give -1.
        Assert.Equal(-1, TeenPattiGameGenericFunctions.GetPhysicalLocationForNetworkSeatingID(2, 0));
        Assert.Equal(-1, TeenPattiGameGenericFunctions.GetPhysicalLocationForNetworkSeatingID(2, 6));
    }

    [Fact]
    public void CardLookupTakesTheAceAsFourteen()
    {
        CardsManager cards = Build.Add<CardsManager>("Cards", null);
        CardData heartTwo = new CardData { _eCardType = eCARD_TYPE.Heart, _iCardValue = 2 };
        CardData spadeAce = new CardData { _eCardType = eCARD_TYPE.Spade, _iCardValue = 14 };
        cards._arrAllCardsData = new List<CardData> { heartTwo, spadeAce };
        // getCardData is expected to read value 1 as the ace stored as 14, and for a card not in
        // the list to return heartTwo, the first entry here. getCardDataInstance does no such
        // mapping and returns null for 1.
        Assert.Same(spadeAce, cards.getCardData(eCARD_TYPE.Spade, 1));
        Assert.Same(heartTwo, cards.getCardData(eCARD_TYPE.Club, 9));
        Assert.Null(cards.getCardDataInstance(eCARD_TYPE.Spade, 1));
        Assert.Same(spadeAce, cards.getCardDataInstance(eCARD_TYPE.Spade, 14));
    }

    [Fact]
    public void ChipsShowInThousandsLakhsAndCrores()
    {
        Assert.Equal("999", GameConstants.getChipsValInDisplayFormat(999));
        Assert.Equal("1.5K", GameConstants.getChipsValInDisplayFormat(1500));
        Assert.Equal("50K", GameConstants.getChipsValInDisplayFormat(50000));
        Assert.Equal("5L", GameConstants.getChipsValInDisplayFormat(500000));
        Assert.Equal("25L", GameConstants.getChipsValInDisplayFormat(2500000));
        Assert.Equal("1Cr", GameConstants.getChipsValInDisplayFormat(10000000));
        Assert.Equal("32Cr", GameConstants.getChipsValInDisplayFormat(320000000));
    }

    /// <summary>
    /// Sets the balance to exactly chips by adding the difference and opens the given boot screen.
    /// It lists the interactable options other than Close, with "BootOption" cut, in child order,
    /// and then closes the screen.
    /// </summary>
    static string OpenBoots(string screenButton, long chips)
    {
        SelfPlayerProfileDataHandler.Instance.AddChipsOnToTheServer(chips - Chips, true);
        Click(screenButton);
        Frames(0.05f);
        string open = string.Join(",", Screen(screenButton == "2020" ? "BootSelection2020" : "BootSelection").GetComponentsInChildren<Button>()
            .Where(b => b.interactable && b.name != "Close").Select(b => b.name.Replace("BootOption", "")));
        Click("Close");
        Frames(0.05f);
        return open;
    }

    [Fact]
    public void BootsOpenByChipTier()
    {
        GuestToMenu();
        // The 2020 calls start from a lower balance than the last no-limit call, so the difference
        // passed there is negative.
        Assert.Equal("1,2,3", OpenBoots("NoLimitTable", 50000));
        Assert.Equal("2,3,4", OpenBoots("NoLimitTable", 505000000));
        Assert.Equal("3,4,8", OpenBoots("NoLimitTable", 700000000));
        // At 1.2 billion only 8 and 7 are open, listed in child order rather than by number.
        Assert.Equal("8,7", OpenBoots("NoLimitTable", 1200000000));
        Assert.Equal("8,7,6", OpenBoots("NoLimitTable", 2000000000));
        Assert.Equal("7,6,5", OpenBoots("NoLimitTable", 4000000000));
        Assert.Equal("", OpenBoots("2020", 100000000));
        Assert.Equal("2020_1", OpenBoots("2020", 300000000));
        Assert.Equal("2020_4", OpenBoots("2020", 2000000000));
        Assert.Equal("2020_8", OpenBoots("2020", 5000000000));
        Assert.Equal("2020_16", OpenBoots("2020", 10000000000));
        Assert.Equal("2020_32", OpenBoots("2020", 20000000000));
    }

    [Fact]
    public void StakeLimitsForSeenAndLowChips()
    {
        SelfTurn();
        Click("SeeCards");
        Click("plusChips");
        // Having seen, plus doubles the stake from 1000 to 2000 and stays there; two minus clicks
        // bring it back to 1000.
        Assert.Equal(2000, Table.ChipsBeingModifiedBySelfPlayer);
        Click("plusChips");
        Assert.Equal(2000, Table.ChipsBeingModifiedBySelfPlayer);
        Click("minusChips");
        Click("minusChips");
        Assert.Equal(1000, Table.ChipsBeingModifiedBySelfPlayer);

        // False takes the amount off, leaving 1500, too few for plus to raise 1000 to 2000.
        SelfPlayerProfileDataHandler.Instance.AddChipsOnToTheServer(Chips - 1500, false);
        Click("plusChips");
        Assert.Equal(1000, Table.ChipsBeingModifiedBySelfPlayer);
    }

    [Fact]
    public void NoLimitTableHasNoStakeCap()
    {
        StartServer();
        GuestToMenu();
        Click("NoLimitTable");
        Click("BootOption2");
        WaitSent("ON_TABLE_JOIN");
        Frames(0.2f);
        SeatTwo();
        StartGame(1);
        Frames(5.4f);
        Click("plusChips");
        Click("plusChips");
        // Two plus clicks reach 4000, past the 2000 cap seen in StakeLimitsForSeenAndLowChips.
        Assert.Equal(4000, Table.ChipsBeingModifiedBySelfPlayer);
    }

    [Fact]
    public void OwnMovesAreRefusedWithTooFewChips()
    {
        SelfTurn();
        // With 100 chips, Show, Double, Chaal and Blind, by button or direct call, are all
        // expected to send no step and spend nothing.
        SelfPlayerProfileDataHandler.Instance.AddChipsOnToTheServer(Chips - 100, false);
        Click("Show");
        Table.OnSelfPlayerAction(ePlayerStepType.Double);
        Table.OnSelfPlayerAction(ePlayerStepType.Chaal);
        Click("Blind");
        Frames(0.2f);
        Assert.Empty(Sent("ON_PLAYER_STEP_TAKEN"));
        Assert.Equal(100, Chips);
    }

    [Fact]
    public void PresetPackWinsOverBlind()
    {
        EnterTable();
        SeatTwo();
        StartGame(2);
        Frames(4.5f);
        // The active hand is 2, so Blind and Pack only preset self's next move; Pack is expected
        // to clear the blind preset.
        Click("Blind");
        Assert.True(Area._DefaultBlind.activeSelf);
        Click("Pack");
        Assert.False(Area._DefaultBlind.activeSelf);
        // Forcing the blind flag back on shows that pack still wins: exactly one step is sent,
        // with step_type "2".
        Area._DefaultBlind.SetActive(true);
        OtherStep(2, 0, 1);
        Until(() => Self._bIsActiveHand, "self turn");
        Frames(2.2f);
        Assert.Contains("\"step_type\":\"2\"", WaitSent("ON_PLAYER_STEP_TAKEN"));
        Assert.Single(Sent("ON_PLAYER_STEP_TAKEN"));
    }

    [Fact]
    public void SideShowCostsOnlyTheAsker()
    {
        ThreeSeenPlayersAndSelfTurn();
        long chips = Chips;
        // Self is neither asker nor target, so only the watcher text changes, no dialog opens and
        // no chips move.
        Event("ON_RECEIVING_NORMAL_SIDE_SHOW_REQUEST", "{\"TableID\":1,\"SeatingId\":2,\"seatingIdOfOtherPlayer\":3}",
            () => Area._textSideShowInfoForOthers.text == "Ravi is asking for a side show with Meera", "watcher message");
        Assert.False(Area._popupSideShowAcceptanceDialog.activeSelf);
        Assert.Equal(chips, Chips);

        Event("ON_RECEIVING_NORMAL_SIDE_SHOW_REQUEST", "{\"TableID\":1,\"SeatingId\":2,\"seatingIdOfOtherPlayer\":1}",
            () => Area._popupSideShowAcceptanceDialog.activeSelf, "dialog");
        Assert.Equal(chips, Chips);

        // Self as asker pays 1000, the chaal set by the countdown.
        Event("ON_RECEIVING_NORMAL_SIDE_SHOW_REQUEST", "{\"TableID\":1,\"SeatingId\":1,\"seatingIdOfOtherPlayer\":3}",
            () => Chips == chips - 1000, "asker pays");

        // After this acceptance from seat 2 against self with playerWins 0, seat 2 ends packed and
        // self stays active.
        Server.Send("ON_RECEIVING_NORMAL_SIDE_SHOW_ACCEPTANCE", "{\"TableID\":1,\"SeatingId\":2,\"seatingIdOfOtherPlayer\":1,\"playerWins\":0}");
        Until(() => SeatOf(2).getPlayerState() == ePlayerState.Playing_Packed, "loser packed");
        Assert.Equal(ePlayerState.Playing_Active, Self.getPlayerState());
    }

    [Fact]
    public void SpeechBubbleWrapsCutsAndKnowsEmoji()
    {
        SpeechBubble bubble = Build.Add<SpeechBubble>("Bubble", null);
        bubble.gameObject.AddComponent<SpriteRenderer>();
        bubble._Text = Build.Add<TextMesh>("Text", bubble.transform);
        bubble._Emoji = Build.Add<SpriteRenderer>("Emoji", bubble.transform);
        bubble._EmojiArray = Scenes.EmojiMessages.Select(m => Build.BlankSprite(m)).ToArray();
        bubble.gameObject.SetActive(false);

        bubble.ShowText("hi");
        // A short text gains a trailing space; a long one breaks after "fox" and ends in "..". The
        // bubble hides itself after about 5 s.
        Assert.Equal("hi ", bubble._Text.text);
        Assert.True(bubble.gameObject.activeSelf);
        bubble.ShowText("The quick brown fox jumps over the lazy dog again and again");
        Assert.Equal("The quick brown fox\n jumps over the lazy..", bubble._Text.text);
        Frames(5.1f);
        Assert.False(bubble.gameObject.activeSelf);

        Assert.All(Scenes.EmojiMessages, m => Assert.True(bubble.isEmoji(m)));
        Assert.False(bubble.isEmoji("smile"));
        Assert.False(bubble.isEmoji("Cool"));
        // An emoji message sets its sprite but leaves the bubble hidden; an unknown name falls
        // back to the first sprite.
        bubble.ShowText("angry");
        Assert.Same(bubble._EmojiArray[5], bubble._Emoji.sprite);
        Assert.False(bubble.gameObject.activeSelf);
        bubble.ShowEmoji("unknown");
        Assert.Same(bubble._EmojiArray[0], bubble._Emoji.sprite);
    }

    [Fact]
    public void TurnTimerFillsToFullAndHidesForTheWinner()
    {
        SelfTurn();
        TimerFill timer = Self._timefillHandler;
        Frames(14f);
        // After 14 s the bar is expected to be full at scale 1, with GetTimePercentageLeft above
        // 100.
        Assert.Equal(1f, timer.transform.localScale.y);
        Assert.True(timer.GetTimePercentageLeft() > 100f);
        // Setting the state directly is expected to hide the bar within a few frames.
        Table._gameState = eTeenPattiGameState.Playing_AwardingWinner;
        Frames(0.05f);
        Assert.False(timer.gameObject.activeSelf);
    }

    [Fact]
    public void SeenCountNeedsOneOpponentWhoHasSeen()
    {
        EnterTable();
        Event("SELF_ON_TABLE_JOIN", "{\"TableID\":1,\"id\":\"Guest\",\"seatingIndex\":1,\"tableState\":1,\"ChipsPerHand\":\"1000\",\"ChipsOnTable\":\"0\",\"clients\":["
            + Client("Guest", 1, 0) + "," + Client("Ravi", 2, 0) + "," + Client("Meera", 3, 0) + "]}",
            () => SeatOf(3) != null, "seating");
        // No countdown is sent here; the count is read right after the start.
        Event("ON_GAME_STARTED", "{\"TableID\":1,\"ChipsPerHand\":\"1000\",\"ChipsOnTable\":\"1500\",\"ActiveHand\":2,\"clients\":["
            + Client("Guest", 1, 1, true) + "," + Client("Ravi", 2, 1, true) + "," + Client("Meera", 3, 1, true) + "]}",
            () => Table._gameState == eTeenPattiGameState.Playing_InsideGame, "game start");
        Assert.Equal(0, Table.GetNumActivePlayersToHaveSeenCards());
        // One opponent's chaal makes the count 2, and packing the other opponent drops it to 1.
        SeatOf(2).OnChaalStepTaken(1000);
        Assert.Equal(2, Table.GetNumActivePlayersToHaveSeenCards());
        SeatOf(3).OnPacked();
        Assert.Equal(1, Table.GetNumActivePlayersToHaveSeenCards());
    }

    [Fact]
    public void DealerMarkerWrapsFromSeatOneToFive()
    {
        EnterTable();
        Event("SELF_ON_TABLE_JOIN", "{\"TableID\":1,\"id\":\"Guest\",\"seatingIndex\":2,\"tableState\":1,\"ChipsPerHand\":\"1000\",\"ChipsOnTable\":\"0\",\"clients\":["
            + Client("Guest", 2, 0) + "," + Client("Ravi", 5, 0) + "," + Client("Meera", 3, 0) + "]}",
            () => SeatOf(5) != null && SeatOf(3) != null, "seating");
        // Seats 1 and 4 are empty. The marker lands on 5 for 1, wrapping round, and on 3 for 4,
        // leaving the earlier holder and self unmarked.
        Table.AssignDtoPlayer(1);
        Assert.True(SeatOf(5)._imgDindicator.activeSelf);
        Table.AssignDtoPlayer(4);
        Assert.True(SeatOf(3)._imgDindicator.activeSelf);
        Assert.False(SeatOf(5)._imgDindicator.activeSelf);
        Assert.False(Self._imgDindicator.activeSelf);
    }
}
