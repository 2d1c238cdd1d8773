/*
 * Abstract animation component that turns a time-driven parameter into a value through the
 * AnimationCurve blend, then hands that value to the subclass's SetValues. Play builds a CPath and
 * drives it with the easing function chosen by easingType. A path is either looping, or a one-shot
 * that first applies the curve's start value and waits _delay. Stop ends looping and then either
 * resets to the curve's start or, with _reverseOnStop, eases back from the last reached point.
 * Init runs once, lazily, before the first value is applied.
 */
using org.ElvoMex.Core.Path;
using org.ElvoMex.Tools.Anims;
using org.ElvoMex.Tools.Anims.AnimCore;
using UnityEngine;
using UnityEngine.UI;

namespace org.ElvoMex.Tools
{
    public abstract class AxAnimBlend : AxAnim
    {
        /// <summary>
        /// Maps the eased parameter to the value passed to SetValues.
        /// </summary>
        [SerializeField] protected AnimationCurve blend;
        /// <summary>
        /// End of the parameter range sent to the curve: easing runs it from 0 to this value.
        /// </summary>
        [SerializeField] protected float durationCurve = 1f;
        [SerializeField] protected float time;
        [SerializeField] protected EEasingType easingType;
        [SerializeField] protected bool loop;
        [SerializeField] protected float _delay;
        [SerializeField] private bool _resetOnAwake;
        [SerializeField] protected bool resetOnStop;
        [SerializeField] protected bool _reverseOnStop;
        [SerializeField] protected float _timeOnStop;
        [SerializeField] protected bool _blockDoublePlay;

        [SerializeField]
        private float _blendValue;
        
        /// <summary>
        /// Last parameter the easing callback delivered; Stop's reverse starts from it. ResetThis
        /// and Play's initial set write 0 here through the default argument.
        /// </summary>
        private float _curvePoint;

        private bool _isInit;

        public float Time => time;
        public float Delay => _delay;

        protected abstract void SetValues(float f);
        
        protected override void Awake()
        {
            // Init runs before base.Awake and before the optional reset, so subclass references
            // are ready before any value is applied here.
            CheckAndInit();
            base.Awake();
            if (_resetOnAwake)
            {
                ResetThis();
            }
        }

        public override void Play()
        {
            CheckAndInit();
            // With _blockDoublePlay, a Play call while the current path is still playing is
            // ignored. Otherwise the old path is replaced by a new one.
            if (_blockDoublePlay && Path != null && Path.IsPlaying)
                return;
            if (loop)
                Path = CPath.CreateLoop();
            else
            {
                // A one-shot applies the curve's value at 0 right away, so the delay shows the
                // start state. A looping path gets neither this initial set nor the delay.
                SetValuesWithLog(blend.Evaluate(0));
                Path = CPath.Create().Wait(_delay);
            }
            // The easing function receives the path, the duration time, a start of 0 and an end of
            // durationCurve. Each step evaluates the curve at f and records f as the curve point.
            EasingTools.GetEasingFunc(easingType)(Path,time, 0,durationCurve, f =>
            {
                SetValuesWithLog(blend.Evaluate(f), f);
            });
        }

        public override void Stop()
        {
            // Looping is switched off before either branch runs, so a looping path is not left
            // running.
            if (Path != null)
                Path.Loop = false;
            if (resetOnStop)
            {
                ResetThis();
                // resetOnStop takes priority over _reverseOnStop. With neither flag set, values
                // stay where the animation left them.
                return;
            }
            if (_reverseOnStop)
            {
                Path = CPath.Create();
                // Eases from the last curve point back to 0 over _timeOnStop on a fresh path.
                EasingTools.GetEasingFunc(easingType)(Path,_timeOnStop, _curvePoint,0, f =>
                {
                    SetValuesWithLog(blend.Evaluate(f), f);
                });
            }
        }

        public override void ResetThis()
        {
            // Dropping the path stops further updates from it before the curve's start value is
            // applied.
            Path = null;
            SetValuesWithLog(blend.Evaluate(0));
        }

        protected void SetValuesWithLog(float value, float curvePoint = 0)
        {
            // _blendValue is serialized, so the last applied value is visible in the Inspector.
            _blendValue = value;
            _curvePoint = curvePoint;
            
            // Guarantees Init has run before SetValues, whichever entry point applies the first
            // value.
            CheckAndInit();
            SetValues(value);
        }

        private void CheckAndInit()
        {
            if (!_isInit)
            {
                _isInit = true;
                Init();
            }
        }

        protected virtual void Init()
        {
        }
    }
}
