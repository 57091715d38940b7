/*
 * Shows an opponent's turn. Gaining the hand swaps in the highlighted texture and starts the turn
 * timer. Losing it restores the normal texture and informs the timer. Start applies the base
 * class's greyed waiting state.
 */
using UnityEngine;

public class OtherPlayerHandler : PlayerHandlerBase
{

    public Texture _normalStateTexture;
    public Texture _highlightedStateTexture;

	// Use this for initialization
	void Start ()
    {
        OnStart();
	}


    public override void OnReceivingActiveHand()
    {
        _meshRenderer.materials[0].mainTexture = _highlightedStateTexture;
       
        _timefillHandler.gameObject.SetActive(true);
        _timefillHandler.OnReceivingHand();
    }

    public override void OnHandDeActivate()
    {
        _meshRenderer.material.mainTexture = _normalStateTexture;
        _timefillHandler.OnHandDeactivate();
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
