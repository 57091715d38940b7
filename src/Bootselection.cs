/*
 * Offers table stake choices in one of two modes, picked by _isTwentyTwenty. Start enables or
 * disables that mode's buttons from the player's chip total: a tier table covers the eight
 * standard stakes, and single ranges cover the five 2020 stakes. A click is matched by the pressed
 * GameObject's name and checked against the chip total. If the player can afford it, the boot is
 * stored as BootValueAtTableStart and the Gameplay scene is loaded; otherwise a not-enough-chips
 * note is shown. The screen closes after every click and on Escape.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Bootselection : GUIItemsManager {
    /// <summary>
    /// Selects which button set UpdateBootAccessibility changes; the buttons of the other mode are
    /// left exactly as they were set up.
    /// </summary>
    public bool _isTwentyTwenty = false;
    /// <summary>
    /// UpdateBootAccessibility checks each button against the amount its name gives, with L as
    /// 100,000 and Cr as 10,000,000, so _boot5L is checked at 500,000 and _boot2Cr at 20,000,000.
    /// </summary>
    public Button _boot1k;
    public Button _boot10k;
    public Button _boot50k;
    public Button _boot5L;
    public Button _boot25L;
    public Button _boot50L;
    public Button _boot1Cr;
    public Button _boot2Cr;

    /// <summary>
    /// The BootOption2020_N click cases use a boot of N times 10,000,000, so BootOption2020_4
    /// stores 40,000,000.
    /// </summary>
    public Button _boot_2020_1Cr;
    public Button _boot_2020_4Cr;
    public Button _boot_2020_8Cr;
    public Button _boot_2020_16Cr;
    public Button _boot_2020_32Cr;
    void Awake()
    {
        Init();
    }
    void Start()
    {
        UpdateBootAccessibility();
    }
    // Update is called once per frame
    void Update()
    {
        // Escape closes the screen without choosing a stake or loading a scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UICanvasHandler.Instance.DestroyScreen(gameObject);

        }
    }
    /// <summary>
    /// Tiers by chip total, each admitting an open boot range: below 500,000,000 any boot under
    /// 60,000; then below 510,000,000 from 2,000 to 600,000; below 1,000,000,000 from 20,000 to
    /// 2,600,000; below 1,500,000,000 from 600,000 to 5,200,000; below 3,000,000,000 from 600,000
    /// to 11,000,000; from there up, anything above 2,600,000. All bounds are exclusive.
    /// </summary>
    bool isBootOptionValidForPlayerChipsAmount(int bootAmount)
    {
        long playerChips = SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer;
        // Example: 700,000,000 chips skips the first two tiers and lands in the third, so 50,000,
        // 500,000 and 2,500,000 pass while 1,000 and 5,000,000 fail.
        if ( playerChips < 500000000)
        {
            if (bootAmount < 60000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (playerChips < 510000000)
        {
            if (bootAmount < 600000 && bootAmount > 2000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (playerChips < 1000000000)
        {
            if (bootAmount < 2600000 && bootAmount > 20000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (playerChips < 1500000000)
        {
            if (bootAmount < 5200000 && bootAmount > 600000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (playerChips < 3000000000)
        {
            if (bootAmount < 11000000 && bootAmount > 600000)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (bootAmount > 2600000)
        {
            return true;
        }
        else
        {
            return false;

        }
    }
    /// <summary>
    /// Sets specific boot amounts interactable or non interactive based on players chip amount.
    /// </summary>
    public void UpdateBootAccessibility()
    {
        // Standard mode enables all eight buttons and then turns off the ones the tier check
        // rejects. 2020 mode disables all five and then enables any whose range contains the chip
        // total.
        if (!_isTwentyTwenty)
        {
            _boot1k.interactable = true;
            _boot10k.interactable = true;
            _boot50k.interactable = true;
            _boot5L.interactable = true;
            _boot25L.interactable = true;
            _boot50L.interactable = true;
            _boot1Cr.interactable = true;
            _boot2Cr.interactable = true;
        }
        else {
            _boot_2020_1Cr.interactable = false;
            _boot_2020_4Cr.interactable = false;
            _boot_2020_8Cr.interactable = false;
            _boot_2020_16Cr.interactable = false;
            _boot_2020_32Cr.interactable = false;
        }
        if (_isTwentyTwenty)
        {
            long playerChips = SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer;
            // The ranges are disjoint, so at most one 2020 button is enabled. A total of
            // 200,000,000 or less, or exactly 1,000,000,000, matches no range and leaves all five
            // disabled.
            if (playerChips > 200000000 && playerChips < 1000000000)
            {
                _boot_2020_1Cr.interactable = true;
            }
            if (playerChips > 1000000000 && playerChips <=4000000000)
            {
                _boot_2020_4Cr.interactable = true;
            }
            if (playerChips > 4000000000 && playerChips <= 8000000000)
            {
                _boot_2020_8Cr.interactable = true;
            }
            if (playerChips > 8000000000 && playerChips <= 16000000000)
            {
                _boot_2020_16Cr.interactable = true;
            }
            if (playerChips > 16000000000)
            {
                _boot_2020_32Cr.interactable = true;
            }
        }
        else
        {
            // Each standard button is tested with the amount its name gives. With 700,000,000
            // chips only _boot50k, _boot5L and _boot25L stay enabled.
            if (!isBootOptionValidForPlayerChipsAmount(1000))
            {
                _boot1k.interactable = false;
            }
            if (!isBootOptionValidForPlayerChipsAmount(10000))
            {
                _boot10k.interactable = false;
            }
            if (!isBootOptionValidForPlayerChipsAmount(50000))
            {
                _boot50k.interactable = false;
            }
            if (!isBootOptionValidForPlayerChipsAmount(500000))
            {
                _boot5L.interactable = false;
            }
            if (!isBootOptionValidForPlayerChipsAmount(2500000))
            {
                _boot25L.interactable = false;
            }
            if (!isBootOptionValidForPlayerChipsAmount(5000000))
            {
                _boot50L.interactable = false;
            }
            if (!isBootOptionValidForPlayerChipsAmount(10000000))
            {
                _boot1Cr.interactable = false;
            }
            if (!isBootOptionValidForPlayerChipsAmount(20000000))
            {
                _boot2Cr.interactable = false;
            }
        }

    }
    /// <summary>
    /// Cases are chosen by the pressed GameObject's name, not by the button fields. The standard
    /// names run backwards past four: BootOption8 is 2,500,000, 7 is 5,000,000, 6 is 10,000,000 and
    /// 5 is 20,000,000.
    /// </summary>
    public override void OnButtonCallBack(GUIItem item)
    {
        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
        switch (item.gameObject.name)
        {
            case "BootOption1":
                // This check is separate from the tier table and uses strict greater-than, so a
                // player with exactly 1,000 chips gets the not-enough note.
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 1000)
                {
                    // The chosen boot is written to the profile handler before the scene load is
                    // requested.
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 1000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption2":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 10000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 10000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption3":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 50000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 50000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption4":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 500000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 500000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            // This case stores 2,500,000, which matches _boot25L's checked amount, not the
            // numbering of the earlier cases.
            case "BootOption8":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 2500000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 2500000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption7":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 5000000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 5000000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption6":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 10000000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 10000000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption5":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 20000000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 20000000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            // Each 2020 case follows the same pattern: proceed only when chips exceed the boot,
            // otherwise show the note.
            case "BootOption2020_1":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 10000000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 10000000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption2020_4":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 40000000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 40000000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption2020_8":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 80000000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 80000000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption2020_16":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 160000000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 160000000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "BootOption2020_32":
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 320000000)
                {
                    SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart = 320000000;
                    SceneManager.LoadScene("Gameplay");
                }
                else
                {
                    MainMenu.Instance.SetNote(GameConstants._strNotEnoughChips, true);
                }
                break;
            case "Close":
                UICanvasHandler.Instance.DestroyScreen(gameObject);
                break;
        }
        // This runs after every button press, whatever the case did, so the screen closes after a
        // scene load request or a not-enough note.
        UICanvasHandler.Instance.DestroyScreen(gameObject);
    }
}
