/*
 * Pulses a target's scale when the remnant count for one configured index changes.
 * REMNANT_COUNT_UPDATED signals for other indices are ignored. A matching signal sends
 * RemnantAcquired into a two-state FSM, whose Scaled state runs a ScaleAction on the named time
 * reference and then returns to Idle. Idle resets the scale to normalScale.
 */
using UnityEngine;
using Common.Fsm;
using Common.Fsm.Action;

namespace Game
{
    public class ScaleOnRemnantCountChanged : MonoBehaviour
    {
        private const string IDLE = "Idle";
        private const string REMNANT_ACQUIRED = "RemnantAcquired";
        private const string FINISHED = "Finished";
        private const float SCALE_DURATION = 0.25f;
    
        [SerializeField]
        private Transform target = null;
        [SerializeField]
        private int index = 0;
        [SerializeField]
        private Vector3 normalScale = VectorUtils.ONE;
        [SerializeField]
        private Vector3 acquiredScale = new Vector3(1.1f, 1.1f, 1.1f);
        [SerializeField]
        private string timeReferenceName = "WorldTime";
        
        private Fsm fsm = null;

        void Awake()
        {
            Assertion.AssertNotNull(target);
            Assertion.AssertNotEmpty(timeReferenceName);
            Assertion.Assert(index >= 0);

            PrepareFsm();

            GameSignals.REMNANT_COUNT_UPDATED.AddListener(CheckFsm);
        }
        
        void OnDestroy()
        {
            GameSignals.REMNANT_COUNT_UPDATED.RemoveListener(CheckFsm);
        }
        
        void PrepareFsm()
        {
            fsm = new Fsm(gameObject.name + ".ScaleOnRemnantCountChanged");

            FsmState ROOT_IDLE = fsm.AddState(IDLE);
            FsmState ROOT_SCALED = fsm.AddState("Scaled");
            
            //-----------------------------------------------------------------
            // Idle 
            //-----------------------------------------------------------------
            ROOT_IDLE.AddAction(new FsmDelegateAction(ROOT_IDLE, (owner) => 
                {
                    target.localScale = normalScale;
                }
            ));

            //-----------------------------------------------------------------
            // Scaled
            //-----------------------------------------------------------------
            ScaleAction scaleApplyAction = new ScaleAction(ROOT_SCALED, timeReferenceName);
            // Configured with acquiredScale, normalScale, SCALE_DURATION and the FINISHED event,
            // which the Scaled to Idle transition waits for.
            scaleApplyAction.Init(target, acquiredScale, normalScale, SCALE_DURATION, FINISHED);
            ROOT_SCALED.AddAction(scaleApplyAction);


            ROOT_IDLE.AddTransition(REMNANT_ACQUIRED, ROOT_SCALED);
            ROOT_SCALED.AddTransition(FINISHED, ROOT_IDLE);
            // This self-transition means a second matching signal during the pulse still has a
            // transition, one back into Scaled.
            ROOT_SCALED.AddTransition(REMNANT_ACQUIRED, ROOT_SCALED);
            
            // Started directly in Awake, unlike the menu controllers, so Idle's scale reset
            // happens before the first frame.
            fsm.Start(IDLE);
        }

        void CheckFsm(Common.Signal.ISignalParameters parameters)
        {
            // For example, with index set to 1, a signal carrying Index 2 returns early, and only
            // Index 1 sends the event.
            int remnantIndex = (int)parameters.GetParameter("Index");

            if(remnantIndex != index)
            {
                return;
            }

            fsm.SendEvent(REMNANT_ACQUIRED);
        }

        void Update()
        {
            fsm.Update();
        }
    }
}
