using System.Collections.Generic;
using UnityEngine;

namespace CAnimationFramework.CAction
{
    /// <summary>
    /// Runs action sets for scripts that do not step their own: each set is stepped in the Unity
    /// loop its update mode names, by real time (FPSIndependant) or by a fixed step per frame.
    /// </summary>
    public class CSharedActionsHandler : MonoBehaviour
    {
        public static CSharedActionsHandler Instance;

        /// <summary>
        /// The step an FPSDependant set takes each frame, whatever the frame's real length.
        /// </summary>
        public float _fFrameStep = 1f / 60f;

        private List<CActionSet> marrSets = new List<CActionSet>();

        void Awake()
        {
            Instance = this;
        }

        public void RunActionSet(CActionSet set)
        {
            set._State = ActionState.ActionRun;
            if (!marrSets.Contains(set))
            {
                marrSets.Add(set);
            }
        }

        public void StopActionSet(CActionSet set)
        {
            set._State = ActionState.ActionNotRunning;
            marrSets.Remove(set);
        }

        void StepSets(eActionUpdateMode mode, float fRealStep)
        {
            foreach (CActionSet set in marrSets.ToArray())
            {
                if (set._UpdateMode != mode)
                {
                    continue;
                }
                float dt = set._TimeMode == eActionTimeMode.FPSIndependant ? fRealStep : _fFrameStep;
                if (set.Step(dt))
                {
                    marrSets.Remove(set);
                }
            }
        }

        void FixedUpdate()
        {
            StepSets(eActionUpdateMode.FixedUpdate, Time.fixedDeltaTime);
        }

        void Update()
        {
            StepSets(eActionUpdateMode.Update, Time.deltaTime);
        }

        void LateUpdate()
        {
            StepSets(eActionUpdateMode.LateUpdate, Time.deltaTime);
        }
    }
}
