/*
 * Serializable pairing of a sprite with a named toggle state.
 */
using UnityEngine;

[System.Serializable]
public class GUIToggleButtonData {
    public Sprite _Sprite;
    public string _StateName = "Default";
}
