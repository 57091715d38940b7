/*
 * Drives the private table screen, where the player either picks a boot value from an
 * inspector-set list or types a table id. Create and Join write the private-table choice into
 * PlayerPrefs and then load the Gameplay scene. Escape or the Close button destroys this screen
 * through UICanvasHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrivateTableUI : GUIItemsManager
{
    public InputField _TableIdField;
    public Text _BootValue;
    public int[] _BootValueArray;

    /// <summary>
    /// Index into _BootValueArray, starting at 0. Start reads index 0 directly, so the array needs
    /// at least one entry.
    /// </summary>
    private int miBootIndex;

    public Text _textNote;

    public static PrivateTableUI Instance;

    void Awake()
    {
        Instance = this;
        Init();
    }

    void Start()
    {
        _BootValue.text = "" + _BootValueArray[miBootIndex];
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            UICanvasHandler.Instance.DestroyScreen(gameObject);
        }
    }


    public override void OnButtonCallBack(GUIItem item)
    {
        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
        switch (item.gameObject.name)
        {
            case "JoinTable":
                JoinTable();
                break;

            case "CreateTable":
                CreateTable();
                break;

            case "IncreaseBoot":
                IncreaseBootValue();
                break;

            case "ReduceBoot":
                DecreaseBootValue();
                break;

            case "Close":
                UICanvasHandler.Instance.DestroyScreen(gameObject);
                break;

            default: break;
        }
    }

    /// <summary>
    /// Stops at the last entry. With three boot values, pressing increase at index 2 leaves it at 2
    /// and only redraws the text.
    /// </summary>
    void IncreaseBootValue()
    {
        if (miBootIndex < _BootValueArray.Length - 1)
        {
            miBootIndex++;
        }
        _BootValue.text = "" + _BootValueArray[miBootIndex];
    }

    /// <summary>
    /// Stops at the first entry, so decrease at index 0 only redraws the text.
    /// </summary>
    void DecreaseBootValue()
    {

        if (miBootIndex > 0)
        {
            miBootIndex--;
        }
        _BootValue.text = "" + _BootValueArray[miBootIndex];
    }


    #region Photon Callbacks
    /// <summary>
    /// Marks a private table that is being joined, not created, and stores the typed id as the
    /// table name unchanged, even when empty.
    /// </summary>
    void JoinTable()
    {
        Debug.Log("join table with id: " + _TableIdField.text);
        PlayerPrefs.SetInt(GameConstants.PrefNameIsPrivateTable, 1);
        PlayerPrefs.SetInt(GameConstants.PrefNameIsCreatingPrivateOrJoining, 0);
        PlayerPrefs.SetString(GameConstants.PrefNamePrivateTableName, "" + _TableIdField.text);
        SceneManager.LoadScene("Gameplay");
    }
    /// <summary>
    /// Marks a private table being created and stores the selected boot value as a string.
    /// </summary>
    void CreateTable()
    {
        Debug.Log("Create new table with boot: " + _BootValueArray[miBootIndex]);
        PlayerPrefs.SetInt(GameConstants.PrefNameIsPrivateTable, 1);
        PlayerPrefs.SetInt(GameConstants.PrefNameIsCreatingPrivateOrJoining, 1);
        PlayerPrefs.SetString(GameConstants.PrefNamePrivateTableBootValue, "" + _BootValueArray[miBootIndex]);
        SceneManager.LoadScene("Gameplay");
    }

    #endregion

}
