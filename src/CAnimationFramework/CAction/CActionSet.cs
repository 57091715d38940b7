namespace CAnimationFramework.CAction
{
    /// <summary>
    /// A main action with the loop it is stepped in and how its time is counted; onComplete is
    /// called once the main action ends.
    /// </summary>
    public class CActionSet
    {
        public CAction _MainAction;
        public eActionUpdateMode _UpdateMode;
        public eActionTimeMode _TimeMode;
        public ActionState _State = ActionState.ActionNotRunning;
        private System.Action mOnComplete;

        public static CActionSet CreateWithMainAction(CAction mainAction, System.Action onComplete, eActionUpdateMode updateMode, eActionTimeMode timeMode)
        {
            return new CActionSet { _MainAction = mainAction, mOnComplete = onComplete, _UpdateMode = updateMode, _TimeMode = timeMode };
        }

        /// <summary>
        /// Advances the main action; returns true once it has ended.
        /// </summary>
        public bool Step(float dt)
        {
            if (_State != ActionState.ActionRun)
            {
                return false;
            }
            if (_MainAction.Step(dt))
            {
                _State = ActionState.ActionNotRunning;
                if (mOnComplete != null)
                {
                    mOnComplete();
                }
                return true;
            }
            return false;
        }
    }
}
