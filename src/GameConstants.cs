using System.Globalization;

/// <summary>
/// Pref names, chip amounts and the game server's address shared by the screens and the table.
/// </summary>
public static class GameConstants
{
    public const string PrefNameIsGuestLogin = "IsGuestLogin";
    public const string PrefNameIsPrivateTable = "IsPrivateTable";
    public const string PrefNameIsCreatingPrivateOrJoining = "IsCreatingPrivateOrJoining";
    public const string PrefNamePrivateTableName = "PrivateTableName";
    public const string PrefNamePrivateTableBootValue = "PrivateTableBootValue";
    public const string PrefNameGuestChipsCredited = "GuestChipsCredited";

    public const long _FreeChipsAtStartForGuest = 50000;
    public const string _strNotEnoughChips = "note : You don't have enough chips for this boot";
    public const long maxChips = 2000000000;
    public const string CurrentVersion = "1.0";

    // This machine unless the host is told otherwise.
    public static string IPaddress = "http://localhost";
    public static int IPport = 4567;

    /// <summary>
    /// Shows chips in the units the boot buttons are named by: K (thousand), L (lakh), Cr (crore).
    /// For example 1500 gives "1.5K", 500000 gives "5L" and 10000000 gives "1Cr".
    /// </summary>
    public static string getChipsValInDisplayFormat(long chips)
    {
        if (chips < 1000)
        {
            return chips.ToString(CultureInfo.InvariantCulture);
        }
        if (chips < 100000)
        {
            return (chips / 1000.0).ToString("0.##", CultureInfo.InvariantCulture) + "K";
        }
        if (chips < 10000000)
        {
            return (chips / 100000.0).ToString("0.##", CultureInfo.InvariantCulture) + "L";
        }
        return (chips / 10000000.0).ToString("0.##", CultureInfo.InvariantCulture) + "Cr";
    }
}
