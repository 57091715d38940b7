/*
 * Enums for an action's run state, easing curve and direction, time mode and update loop; each
 * starts at zero, so a default value means not running, no easing, ease-in, FPS-dependent and
 * FixedUpdate.
 */
namespace CAnimationFramework.CAction
{
    public enum ActionState
    {
        ActionNotRunning = 0,
        ActionRun,
        ActionPause
    }

    public enum EaseActionType
    {
        EaseNone = 0,
        EaseNormal,
        EaseCubic,
        EaseExponential,
        EaseElastic
    }

    public enum EaseType
    {
        EaseIn = 0,
        EaseOut,
        EaseInOut
    }

    public enum eActionTimeMode
    {
        FPSDependant = 0,
        FPSIndependant
    }

    public enum eActionUpdateMode
    {
        FixedUpdate = 0,
        Update,
        LateUpdate
    }
}
