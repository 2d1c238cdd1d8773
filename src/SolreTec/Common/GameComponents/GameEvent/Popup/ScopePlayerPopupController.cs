/*
 * Shows cash-in and cash-out popups for the seat read from the model's PlayerIndex, one at a time.
 * BindOnStart creates the Path, hides the popups, starts a loop on StartPopup and binds
 * OnGameEvent, which OnDestroy unbinds. Balance events feed Show, which merges cash entries and
 * sets SyncBalanceNextUpdate. StartPopup dequeues only while Path is idle and no popup is active,
 * then shows the popup matched by type and plays its sound.
 */
using System.Collections.Generic;
using System.Linq;
using SolreTec.Common.Device;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Path;
using org.ElvoMex.Core.Translation;
using ZalmeNo.Internal.Proto.QuadaNia;
using UnityEngine;

namespace SolreTec.Common.GameComponents.GameEvent.Popup
{
    public class ScopePlayerPopupController : Binder
    {
        [SerializeField] private List<APlayerPopup> popups;

        protected override void BindOnStart()
        {
            Path = CPath.Create();
            // Hidden first so StartPopup's activeSelf check does not block the first message.
            popups.ForEach(p => p.gameObject.SetActive(false));

            AddLoop(StartPopup, 0.1f, 0.1f);

            Settings.Model.EventManager.Bind<PGameEvent>("OnGameEvent", OnGameEvent);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Settings.Model.EventManager.UnBind<PGameEvent>("OnGameEvent", OnGameEvent);
        }
        private Queue<PopupMessage> _popups = new Queue<PopupMessage>();

        public void Show( EGameEventType type, string title, long value, string sound = null )
        {
            // Only cash types are queued here; other types are dropped, though a start is still
            // tried below.
            switch ( type )
            {
                case EGameEventType.CashIn:
                case EGameEventType.CashOut:
                    _popups.Enqueue(new PopupMessage(type, title, value, sound));
                    RefreshSameCashEvents();
                    Model.Set("SyncBalanceNextUpdate", true);
                    break;
            }

            if ( !Path.IsPlaying ) StartPopup();
        }

        public void StartPopup()
        {
            if ( _popups.Count == 0 ) return;
            
            // The path must be idle and every popup hidden before a message is dequeued, so only
            // one popup shows at a time.
            if(Path.IsPlaying) return;
            
            if(popups.Any(p=>p.gameObject.activeSelf)) return;
            
            PopupMessage data = _popups.Dequeue();

            Path.Action(() =>
            {
                popups.FirstOrDefault(p => p.PopupType == data.TypePopup)?
                    .Show(data.Title, GameUtils.GetFormattedValueString(data.Value, ""), Model.GetInt("PlayerIndex"));
                
                if (!string.IsNullOrEmpty(data.Sound))
                    Settings.Invoke("OnSoundManagerPlay", data.Sound);
            });
        }

        void OnGameEvent( PGameEvent ev )
        {
            if ( ev.Balance != null && ev.Balance.Place == Model.GetInt("PlayerIndex") )
            {
                long am = ev.Balance.Amount;
                if ( am > 0 )
                {
                    Show(EGameEventType.CashIn, Text.Get("app.ui.cash_in"), ev.Balance.Amount, "cash_in");
                }
                else if ( am < 0 )
                {
                    Show(EGameEventType.CashOut, Text.Get("app.ui.cash_out"), System.Math.Abs(ev.Balance.Amount), "cash_out");
                }
                
                // Raised for every balance event at this seat, including a zero amount that queues
                // no popup.
                Model.EventManager.Invoke("SyncBalance");
            }
        }

        void RefreshSameCashEvents()
        {
            List<PopupMessage> datas = _popups.ToList();
            // Two or more cash entries are netted into one: CashIn 40 and CashOut 100 give -60, so
            // the first CashOut message is reused with value 60 and moved behind other entries; a
            // net of zero leaves no cash popup.
            if ( datas.Count(p => p.TypePopup == EGameEventType.CashIn || p.TypePopup == EGameEventType.CashOut) > 1 )
            {
                long value = 0;
                datas.ForEach(p =>
                {
                    if ( p.TypePopup == EGameEventType.CashIn ) value += p.Value;
                    if ( p.TypePopup == EGameEventType.CashOut ) value -= p.Value;
                });

                PopupMessage newData = datas.First(p => p.TypePopup == ( value >= 0 ? EGameEventType.CashIn : EGameEventType.CashOut ));
                newData.Value = System.Math.Abs(value);

                _popups = new Queue<PopupMessage>(datas.Where(p => p.TypePopup != EGameEventType.CashIn && p.TypePopup != EGameEventType.CashOut));
                if ( newData.Value != 0 ) _popups.Enqueue(newData);
            }
        }

        // Data
        class PopupMessage
        {
            public EGameEventType TypePopup { get; }
            public string Title { get; }
            /// <summary>
            /// Settable so the netting can write the merged amount into a reused message.
            /// </summary>
            public long Value { get; set; }
            public string Sound { get; }

            public PopupMessage( EGameEventType typePopup, string title, long value, string sound )
            {
                Title = title;
                Value = value;
                Sound = sound;
                TypePopup = typePopup;
            }
        }
    }
}
