/*
 * Queues one seat's game-event popups for cash in, cash out, jackpot and final bonus, and shows
 * them one at a time through child popups matched by type. OnGameEvent, when bound, or outside
 * callers feed Show, which orders or merges the queue; StartPopup runs from Show and from a loop,
 * and dequeues only while Path is idle and no popup is active. The queued action scales the
 * controller for the player count, shows the popup, raises OnLogEvent with the seat and state id,
 * and plays the sound.
 */
using System.Collections.Generic;
using System.Linq;
using SolreTec.Common.GameComponents.Stats;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using org.ElvoMex.Core.Translation;
using ZalmeNo.Internal.Proto.QuadaNia;
using SolreTec.Common.Tools.Indexing;
using UnityEngine;

namespace SolreTec.Common.GameComponents.GameEvent.Popup
{
    public class PlayerPopupController : Binder, IIndexed
    {
        /// <summary>
        /// Seat this controller serves; OnGameEvent keeps only events whose Place equals it, and it
        /// is passed to the popup and to the log event.
        /// </summary>
        public int Index { get; set; }

        [SerializeField] private bool _bindOnGameEvent;
        [SerializeField] private List<APlayerPopup> popups;
        /// <summary>
        /// Scale used at eight or more players; see GetScaleFactor.
        /// </summary>
        [SerializeField] private float _scaleMinimum = 0.85f;

        public PlayerPopupController()
        {
            // The loop retries StartPopup, so the next queued message starts after a popup
            // deactivates itself.
            AddAwake( AwakeThis );
            AddStart( StartThis );
            AddLoop( StartPopup, 0.1f, 0.1f );
        }

        private void AwakeThis()
        {
            Path = CPath.Create();
        }

        private void StartThis()
        {
            // Hides every popup so StartPopup's activeSelf check does not block the first message.
            popups.ForEach(p => p.gameObject.SetActive(false));
            
            // Without _bindOnGameEvent, popups come only from callers of Show.
            if (_bindOnGameEvent)
            {
                this.AutoBind<PGameEvent>("OnGameEvent", OnGameEvent);
            }
        }

        private Queue<PopupMessage> _popups = new Queue<PopupMessage>();

        public void Show( EGameEventType type, string title, long value, string sound = null )
        {
            switch (type)
            {
                // A jackpot jumps the queue: [CashIn 50, FinalBonus] becomes [Jackpot, CashIn 50,
                // FinalBonus].
                case EGameEventType.Jackpot:
                    List<PopupMessage> elements = _popups.ToList();
                    _popups = new Queue<PopupMessage>();
                    _popups.Enqueue(new PopupMessage(type, title, value, sound));
                    foreach (PopupMessage element in elements)
                    {
                        _popups.Enqueue(element);
                    }
                    break;
                case EGameEventType.CashIn:
                case EGameEventType.CashOut:
                    _popups.Enqueue(new PopupMessage(type, title, value, sound));
                    RefreshSameCashEvents();
                    break;
                case EGameEventType.FinalBonus:
                    _popups.Enqueue(new PopupMessage(type, title, value, sound));
                    break;
            }

            // Types outside these four are not queued, but a start is still tried for what is
            // waiting.
            if (!Path.IsPlaying)
            {
                StartPopup();
            }
        }

        public void StartPopup()
        {
            if (_popups.Count == 0)
            {
                return;
            }
            
            // The path must be idle and every popup hidden before a message is dequeued, so only
            // one popup shows at a time.
            if(Path.IsPlaying) return;
            
            if(popups.Any(p=>p.gameObject.activeSelf)) return;
            
            PopupMessage data = _popups.Dequeue();
            
            Path.Action(() =>
            {
                transform.localScale = GetScaleFactor();
                popups.FirstOrDefault(p => p.PopupType == data.TypePopup)?
                    .Show(data.Title, GameUtils.GetFormattedValueString(data.Value, ""), Index);
                
                long id = Model.GetLong("StateId");
                // Queued values are positive, so a cash out is logged as a negative amount.
                switch (data.TypePopup)
                {
                    case EGameEventType.CashIn:
                        Model.EventManager.Invoke("OnLogEvent", Index, BetStatus.CashIn, id, data.Value);
                        break;
                    case EGameEventType.Jackpot:
                        Model.EventManager.Invoke("OnLogEvent", Index, BetStatus.Jackpot, id, data.Value);
                        break;
                    case EGameEventType.FinalBonus:
                        Model.EventManager.Invoke("OnLogEvent", Index, BetStatus.FinalBonus, id, data.Value);
                        break;
                    case EGameEventType.CashOut:
                        Model.EventManager.Invoke("OnLogEvent", Index, BetStatus.CashOut, id, -data.Value);
                        break;
                }
                if (!string.IsNullOrEmpty(data.Sound))
                    Settings.Invoke("OnSoundManagerPlay", data.Sound);
            });
        }

        void OnGameEvent(PGameEvent ev)
        {
            // Each part of the event is checked on its own, so one event can queue several popups;
            // a zero balance change queues none.
            if (ev.Balance != null && ev.Balance.Place == Index)
            {
                long am = ev.Balance.Amount;
                if (am > 0)
                {
                    Show(EGameEventType.CashIn , Text.Get("app.game.cash_in"), ev.Balance.Amount, "cash_in");
                }
                else if (am < 0)
                {
                    Show(EGameEventType.CashOut, Text.Get("app.game.cash_out"), System.Math.Abs(ev.Balance.Amount), "cash_out");
                }
            }
            if (ev.Jackpot != null && ev.Jackpot.Place == Index)
            {
                PGameEventJackpot data = ev.Jackpot;
                Show(EGameEventType.Jackpot, data.Jackpot.JackpotName, data.Amount, "jackpot");
            }
            if (ev.FinalBonus != null && ev.FinalBonus.Place == Index)
            {
                PGameEventFinalBonus data = ev.FinalBonus;
                Show(EGameEventType.FinalBonus, Text.Get("app.game.final_bonus"), data.Amount, "final_bonus");
            }
        }

        void RefreshSameCashEvents()
        {
            List<PopupMessage> datas = _popups.ToList();
            // Two or more queued cash entries are netted into one: CashIn 100 and CashOut 30 give
            // +70 on the first CashIn message; CashIn 20 and CashOut 50 give a CashOut of 30.
            if (datas.Count(p => p.TypePopup == EGameEventType.CashIn || p.TypePopup == EGameEventType.CashOut) > 1)
            {
                long value = 0;
                datas.ForEach(p =>
                {
                    if (p.TypePopup == EGameEventType.CashIn) value += p.Value;
                    if (p.TypePopup == EGameEventType.CashOut) value -= p.Value;
                });
                
                PopupMessage newData = datas.First(p => p.TypePopup == (value >= 0 ? EGameEventType.CashIn : EGameEventType.CashOut));
                newData.Value = System.Math.Abs(value);

                // Other entries keep their order and the merged entry goes to the back; a net of
                // zero, as with CashIn 50 and CashOut 50, drops all cash popups.
                _popups = new Queue<PopupMessage>(datas.Where(p => p.TypePopup != EGameEventType.CashIn && p.TypePopup != EGameEventType.CashOut));
                if (newData.Value != 0) _popups.Enqueue(newData);
            }
        }
        
        private Vector3 GetScaleFactor()
        {
            // Players are capped by MaxPlayerCount; five or fewer give scale 1, eight give
            // _scaleMinimum, and six give 0.85 + 0.15 × 2/3 = 0.95 with the default minimum.
            int playersInGame = Mathf.Min(Model.GetInt("PlayersCount", 5), Model.GetInt("MaxPlayerCount", 8));
            return Vector3.one *
                   Mathf.Lerp(_scaleMinimum, 1f,
                       Mathf.InverseLerp(8, 5, playersInGame));
        }


        // Data
        class PopupMessage
        {
            public EGameEventType TypePopup { get; }
            public string Title { get; }
            /// <summary>
            /// Settable so RefreshSameCashEvents can write the netted amount into a reused message.
            /// </summary>
            public long Value { get; set; }
            public string Sound { get; }

            public PopupMessage(EGameEventType typePopup, string title, long value, string sound)
            {
                Title = title;
                Value = value;
                Sound = sound;
                TypePopup = typePopup;
            }
        }
    }
}
