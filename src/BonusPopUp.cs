/*
 * Shows a bonus popup that fires a coin particle burst shortly after it opens. Pressing Collect
 * credits the amount shown in its text to the player's chips, refreshes the main menu chip label
 * if a main menu exists, and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusPopUp : GUIItemsManager
{
    
    public Text _textBonusValue;
    public ParticleSystem _CoinBlast;
    public float _BlastTiming = 0.5f;
    void Awake()
    {
        Init();
        // Invoke finds the method by its name string, so renaming DoCoinBlast would silently stop
        // the burst.
        Invoke("DoCoinBlast", _BlastTiming);
    }
    void DoCoinBlast()
    {
        _CoinBlast.Play();
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        { 
            UICanvasHandler.Instance.DestroyScreen(gameObject);
        }
    }

    public override void OnButtonCallBack(GUIItem item)
    {
        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
        switch (item.gameObject.name)
        {
            case "Collect":
                // The amount is read back from the displayed text, so that text must hold a plain
                // integer; long.Parse throws on anything else.
                SelfPlayerProfileDataHandler.Instance.AddChipsOnToTheServer(long.Parse(_textBonusValue.text), true);
                if(MainMenu.Instance != null) 
                {
                    MainMenu.Instance._textPlayerChips.text = SelfPlayerProfileDataHandler.Instance.getChipsInDisplayFormat();
                }
                UICanvasHandler.Instance.DestroyScreen(gameObject);
                break;
        }
    }
}
