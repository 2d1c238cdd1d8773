/*
 * Tests single UI components against a fresh BinderScope. Each component is built under the
 * scope's root object, and the test writes values into the scope's DynamicModel or raises its
 * events. It then advances engine frames by fixed steps and checks text, fill and activity over
 * time. xUnit builds a new instance per test, so every test gets its own root and model, and
 * Dispose destroys the root afterwards.
 */
using org.ElvoMex.Core;
using org.ElvoMex.Core.Model;
using SolreTec;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// First-commit components on the framework: each under a scope of its own, so its Model is
    /// that scope's.
    /// </summary>
    [Collection("Engine")]
    public class FrameworkTests : System.IDisposable
    {
        private readonly GameObject _root = new GameObject("scope", typeof(BinderScope));
        private DynamicModel Model => _root.GetComponent<BinderScope>().Model;

        /// <summary>
        /// Creates the object inactive and adds the component and a TextMeshProUGUI before
        /// activating it. The component's enable-time setup therefore runs already under the scope,
        /// with its text present.
        /// </summary>
        private T Make<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.SetParent(_root.transform);
            var component = go.AddComponent<T>();
            go.AddComponent<TextMeshProUGUI>();
            go.SetActive(true);
            return component;
        }

        public void Dispose()
        {
            Object.Destroy(_root);
            // Unity's Destroy takes effect at the end of a frame, so a zero-length frame completes
            // it before the next test.
            EngineHost.Frame(0);
        }

        [Fact]
        public void BalanceTextCountsUpToTheNewValueOverItsTime()
        {
            var balance = Make<CurrencyDataBindAnimatedPro>("balance");
            balance.fieldName = "ViewBalance";
            balance.AnimTime = 1;
            var text = balance.GetComponent<TextMeshProUGUI>();
            // A first frame lets the component start before the value changes.
            EngineHost.Frame(0.1f);

            Model.Set("ViewBalance", 10000UL);
            // Values are in hundredths, so 10000 shows as "100.00". After 0.5 s of a 1 s count the
            // text should be near half, 50, and the range 30 to 70 allows for easing. Six more
            // tenths finish the count.
            for (var i = 0; i < 5; i++) EngineHost.Frame(0.1f);
            var midway = decimal.Parse(text.text, System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(midway, 30m, 70m);
            for (var i = 0; i < 6; i++) EngineHost.Frame(0.1f);
            Assert.Equal("100.00", text.text);

            // A zero balance shows as empty text at once, cutting off the count toward 20000, and
            // the text stays empty afterwards.
            Model.Set("ViewBalance", 20000UL);
            EngineHost.Frame(0.1f);
            Model.Set("ViewBalance", 0UL);
            EngineHost.Frame(0.1f);
            Assert.Equal("", text.text);
            for (var i = 0; i < 10; i++) EngineHost.Frame(0.1f);
            Assert.Equal("", text.text);
        }

        [Fact]
        public void BetTextShowsPlaceholderWhileTheBetIsNotDisplayed()
        {
            var bet = Make<BetDataBind>("bet");
            EngineHost.Frame(0.1f);
            // The text updates on Set without a frame. It shows "---" while the bet is hidden, 500
            // as "5.00" once shown, and "---" again for a zero bet.
            Model.Set("BetIsDisplayed", false);
            Model.Set("BetValue", 500UL);
            Assert.Equal("---", bet.TargetText.text);
            Model.Set("BetIsDisplayed", true);
            Assert.Equal("5.00", bet.TargetText.text);
            Model.Set("BetValue", 0UL);
            Assert.Equal("---", bet.TargetText.text);
        }

        [Fact]
        public void TimedMessageHidesAfterItsTimeAndAPressHidesItEarly()
        {
            var message = Make<LobbyErrorGeneric>("message");
            message.Message = message.GetComponent<TextMeshProUGUI>();
            message.Icon = message.gameObject.AddComponent<Image>();
            message.Anima = message.gameObject.AddComponent<Animator>();
            // When the animator gets Showing=false, GameObjOff runs 0.3 s later, so the object
            // turns off within 0.3 s after the timer ends.
            message.Anima.AddEvent("Showing=false", nameof(LobbyErrorGeneric.GameObjOff), 0.3f);

            message.ShowTimed(1f, "hello");
            // At 0.9 s the 1 s timer has not run out; by 1.4 s the 0.3 s hide has also passed.
            for (var i = 0; i < 9; i++) EngineHost.Frame(0.1f);
            Assert.True(message.gameObject.activeSelf);
            for (var i = 0; i < 5; i++) EngineHost.Frame(0.1f);
            Assert.False(message.gameObject.activeSelf);

            message.ShowTimed(5f, "again");
            EngineHost.Frame(0.1f);
            // A button press 0.1 s into a 5 s message hides it early; the 0.4 s wait covers the
            // 0.3 s hide.
            Model.EventManager.Invoke("OnPlayerInputEvent", SolreTec.Common.Device.ECustomInputCode.FirstButton, SolreTec.Common.Device.EButtonMode.Down);
            for (var i = 0; i < 4; i++) EngineHost.Frame(0.1f);
            Assert.False(message.gameObject.activeSelf);
        }

        [Fact]
        public void HoldingExitCountsDownThenAsksTheSeatFsmToLeave()
        {
            // A seat machine in its own Scope, whose states record their entries, shows whether
            // holding exit reaches ToLobby. CanLeaveToLobby is set after Start because entering a
            // state resets it.
            var fsm = new org.ElvoMex.Core.FiniteStateMachine.FSM();
            var left = new System.Collections.Generic.List<string>();
            var seat = new Scope();
            fsm.Add(new MarkState("Play", seat, left));
            fsm.Add(new MarkState("ToLobby", seat, left));
            fsm.Start("Play");
            seat.Model.Set("CanLeaveToLobby", true);
            _root.GetComponent<BinderScope>().Fsm = fsm;
            var exit = Make<ExitingTooltip>("exit");
            exit.CounterText = exit.GetComponent<TextMeshProUGUI>();
            exit.ProgressFill = exit.gameObject.AddComponent<Image>();
            exit.HoldTime = 1;
            EngineHost.Frame(0.1f);

            exit.StartHold();
            for (var i = 0; i < 5; i++) EngineHost.Frame(0.1f);
            // At half of a 1 s hold, the counter shows "1" and the fill is 0.5.
            Assert.Equal("1", exit.CounterText.text);
            Assert.Equal(0.5f, exit.ProgressFill.fillAmount, 3);
            // Releasing early and then waiting 1 s keeps the tooltip up and leaves the machine in
            // Play.
            exit.StopHold();
            for (var i = 0; i < 10; i++) EngineHost.Frame(0.1f);
            Assert.True(exit.gameObject.activeSelf);

            exit.StartHold();
            // A full 1.1 s hold hides the tooltip and moves the machine from Play to ToLobby.
            for (var i = 0; i < 11; i++) EngineHost.Frame(0.1f);
            Assert.False(exit.gameObject.activeSelf);
            Assert.Equal(new[] { "Play", "ToLobby" }, left);
        }

        [Fact]
        public void WinCountsUpAndOnHidingFliesIntoTheBalance()
        {
            var win = Make<WinPanelAnimations>("win");
            win.AmountText = win.GetComponent<TextMeshProUGUI>();
            win.Anima = win.gameObject.AddComponent<Animator>();
            win.CounterAnimTime = 1;
            var effect = Make<WinToBalanceVFX>("effect");
            effect.Coins = effect.gameObject.AddComponent<ParticleSystem>();
            effect.Blow = effect.gameObject.AddComponent<ParticleSystem>();
            effect.WinTr = win.transform;
            effect.BalanceTr = effect.transform;
            win.WinToBalance = effect;
            Model.Set("BalanceValue", 1500UL);
            // BalanceValue 1500 and ViewBalance 1000 are the balances that the fly-in is checked
            // against.
            Model.Set("ViewBalance", 1000UL);

            win.ShowTimed(2f, 300);
            // Halfway through the 1 s count, 300 shows as "1.50". By 1.5 s it reads "3.00" and the
            // animator is still in Start.
            EngineHost.Frame(0.5f);
            Assert.Equal("1.50", win.AmountText.text);
            for (var i = 0; i < 10; i++) EngineHost.Frame(0.1f);
            Assert.Equal("3.00", win.AmountText.text);
            Assert.Equal("Start", win.Anima.State);
            for (var i = 0; i < 6; i++) EngineHost.Frame(0.1f);
            // By 2.1 s, past the 2 s show time, the panel is in Out. By 2.5 s the win has flown
            // into ViewBalance: 1000 + 300 = 1300.
            Assert.Equal("Out", win.Anima.State);
            for (var i = 0; i < 4; i++) EngineHost.Frame(0.1f);
            Assert.Equal(1300UL, Model.Get<ulong>("ViewBalance"));

            var synced = false;
            Model.EventManager.Bind("SyncBalance", () => synced = true);
            // Since 1300 + 600 is above BalanceValue 1500, the test expects SyncBalance to be
            // raised and ViewBalance to stay at 1300.
            win.ShowTimed(2f, 600);
            for (var i = 0; i < 25; i++) EngineHost.Frame(0.1f);
            Assert.True(synced);
            Assert.Equal(1300UL, Model.Get<ulong>("ViewBalance"));
        }
    }
}
