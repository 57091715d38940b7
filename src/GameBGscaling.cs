/*
 * Once at start, on screens wider than 1280 pixels, multiplies the X and Y scale by width over
 * 1280, so a 1920 screen scales both by 1.5.
 */
using UnityEngine;

public class GameBGscaling : MonoBehaviour {
	public float _Xscale;
	public float _Yscale;
	// Use this for initialization
	void Start () {

		float lfScaleFactor = Screen.width / 1280f;

		if (Screen.width > 1280f) {
			transform.localScale = new Vector3 ( (_Xscale * lfScaleFactor), (_Yscale * lfScaleFactor), 0.0604f);

			Debug.Log (" Scale factor : " + lfScaleFactor + " x scale : " + (_Xscale * lfScaleFactor));
		}
	}
}
