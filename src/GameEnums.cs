/// <summary>
/// Game-wide enums for card state and suit, chips, connection status, emojis, UI item kinds, music,
/// panel animation, sound events, start-hand display, table type and overall game state; all of
/// them except the game state are numbered from zero in declaration order.
/// </summary>
public enum eCARD_STATE
{
    Inside_Pack = 0,
    Got_Value_Inside_Pack,
    WaitingAtDistribution,
    Being_Distributed,
    With_Player,
    Seeing_Card,
    Open,
    Going_Back_To_Pack,
    CLosing_Card,
    OnPacked_Folding
}

public enum eCARD_TYPE
{
    Spade = 0,
    Heart,
    Diamond,
    Club,
    /// <summary>
    /// Closed follows the four suits as a fifth value, so its integer value is 4.
    /// </summary>
    Closed
}

public enum eChipsStateOnTable
{
    OnTable = 0,
    MovingTowardsPlayer,
    HandingOverToPlayer
}

public enum eConnectionFailPopupType
{
    Connection = 0,
    PassingTimeOutFailed
}

public enum eConnectionStatus
{
    Not_Checked = 0,
    Not_Connected,
    Checking,
    CheckingPrivateTable,
    Working,
    PrivateTable_NotFound,
    PrivateTable_Full
}

public enum eEmojiType
{
    Cool = 0,
    GoodJob,
    Laugh,
    Like,
    Love,
    Smile
}

public enum eItemType
{
    Item = 0,
    Image,
    Text,
    Button,
    Toggle,
    Panel
}

/// <summary>
/// Only one music type exists, so every eMusicType value stored as an integer is 0.
/// </summary>
public enum eMusicType
{
    Game_BG = 0
}

public enum ePanelState
{
    Settled = 0,
    Animating
}

/// <summary>
/// Members are numbered 0 to 17 in declaration order, so inserting a new one in the middle
/// renumbers every member after it.
/// </summary>
public enum eSoundEventType
{
    ButtonClick = 0,
    PlayerJoin,
    UserLeavingTable,
    UserDisconnected,
    StartGame,
    CardDestribution,
    OtherPlayerChaal,
    SelfPlayerChaal,
    SeeCards,
    Show,
    WinnerReceivingChips,
    Applause,
    Pack,
    ItsShowTime,
    PlayerReceivingActiveHand,
    SideShow,
    ForcedShow,
    Tick_Sound_End_Of_Hand
}

public enum eStartHandPlayerState
{
    NO_DISPLAY = 0,
    BEING_DISPLAYED,
    DISABLE_AFTER_A_DELAY
}

public enum eTABLE_TYPE
{
    Normal = 0,
    NoLimit,
    TwentyTwenty,
    Private
}

/// <summary>
/// TimerFill reads Playing_AwardingWinner from this enum to hide its turn timer.
/// </summary>
public enum eTeenPattiGameState
{
    Pause = 0,
    Playing_WaitingForTheGameToStart,
    Playing_InsideGame,
    Playing_ShowGiven,
    Playing_AwardingWinner,
    Playing_In_TimeCounter,
    Start_New_Game,
    Pre_Start_Counter,
    Post_Counter_Show_Timer,
    /// <summary>
    /// Pinned to 77 rather than following on as 9, so any code that converts this state to or from
    /// an integer must use 77; the members before it run from 0 to 8.
    /// </summary>
    Destroy_Table_77 = 77
}
