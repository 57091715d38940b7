using UnityEngine;

/// <summary>
/// The local player's profile: id, name and chips are kept in PlayerPrefs, the table choices for
/// the next Gameplay scene in memory. One shared instance, created on first use.
/// </summary>
public class SelfPlayerProfileDataHandler
{
    private const string mstrPrefNamePlayerID = "PlayerID";
    private const string mstrPrefNamePlayerName = "PlayerName";
    private const string mstrPrefNameChips = "PlayerChips";

    private static SelfPlayerProfileDataHandler minstance;

    public static SelfPlayerProfileDataHandler Instance
    {
        get
        {
            if (minstance == null)
            {
                minstance = new SelfPlayerProfileDataHandler();
            }
            return minstance;
        }
    }

    public eTABLE_TYPE TableType { get; set; }

    public long BootValueAtTableStart { get; set; }

    public int NumRoundInAShow { get; set; }

    public long TotalChipsWithThePlayer
    {
        get
        {
            long chips;
            return long.TryParse(PlayerPrefs.GetString(mstrPrefNameChips, "0"), out chips) ? chips : 0;
        }
    }

    /// <summary>
    /// Adds or removes chips. No server endpoint is named anywhere, so the total stays on this
    /// device.
    /// </summary>
    public void AddChipsOnToTheServer(long chips, bool bAdd)
    {
        long total = TotalChipsWithThePlayer + (bAdd ? chips : -chips);
        PlayerPrefs.SetString(mstrPrefNameChips, string.Empty + total);
    }

    public string getChipsInDisplayFormat()
    {
        return GameConstants.getChipsValInDisplayFormat(TotalChipsWithThePlayer);
    }

    public void Login(string strPlayerID, string strPlayerName)
    {
        PlayerPrefs.SetString(mstrPrefNamePlayerID, strPlayerID);
        PlayerPrefs.SetString(mstrPrefNamePlayerName, strPlayerName);
    }

    /// <summary>
    /// A guest keeps the id made at the first guest login.
    /// </summary>
    public void LoginAsGuest()
    {
        string strGuestID = PlayerPrefs.GetString(mstrPrefNamePlayerID);
        if (!strGuestID.StartsWith("Guest"))
        {
            strGuestID = "Guest" + Random.Range(100000, 1000000);
        }
        Login(strGuestID, "Guest");
    }

    public string getPlayerID()
    {
        return PlayerPrefs.GetString(mstrPrefNamePlayerID);
    }
}
