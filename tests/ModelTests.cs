/*
 * Checks DynamicModel and the translation helper in isolation. It covers how writes raise
 * "On<Key>Changed" events, how handlers are matched to event arguments and unbound, how typed
 * getters convert and default, and how Text.Get formats. Each test gets a new model and a list of
 * what its handlers heard.
 */
using System.Collections.Generic;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Core.Translation;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        private readonly DynamicModel _model = new DynamicModel();
        private readonly List<object> _heard = new List<object>();

        [Fact]
        public void SetRaisesOnEveryWriteSilentSetNeverAndRefreshAgain()
        {
            _model.EventManager.Bind<ulong>("OnBetValueChanged", v => _heard.Add(v));
            // Set raises the event even when the value is unchanged, and SilentSet raises nothing.
            // Refresh raises the current value, 20, while refreshing a missing key raises nothing.
            _model.Set("BetValue", 10UL);
            _model.Set("BetValue", 10UL);
            _model.SilentSet("BetValue", 20UL);
            _model.Refresh("BetValue");
            _model.Refresh("Missing");
            Assert.Equal(new object[] { 10UL, 10UL, 20UL }, _heard);
        }

        [Fact]
        public void HandlersHearWhatFitsTheirParameters()
        {
            _model.EventManager.Bind("OnBetArrayChanged", () => _heard.Add("plain"));
            _model.EventManager.Bind<string>("OnBetArrayChanged", v => _heard.Add("string"));
            _model.EventManager.Bind<uint[], int>("OnBetArrayChanged", (v, i) => _heard.Add("two"));
            _model.EventManager.Bind<ulong, float, float>("UI_ShowWinSum", (w, a, b) => _heard.Add(w + a + b));
            // Only the parameterless handler fits a single uint[] argument. The object[] passed to
            // UI_ShowWinSum is spread over the three parameters, giving 5 + 4 + 1 = 10 as a float.
            // A boxed ulong arrives as one argument.
            _model.Set("BetArray", new uint[] { 1, 2 });
            _model.EventManager.Invoke("UI_ShowWinSum", new object[] { 5UL, 4f, 1f });
            object boxed = 7UL;
            _model.EventManager.Bind<ulong>("SpawnMoped", v => _heard.Add(v));
            _model.EventManager.Invoke("SpawnMoped", boxed);
            Assert.Equal(new object[] { "plain", 10f, 7UL }, _heard);
        }

        [Fact]
        public void UnbindingDuringAnEventStopsLaterHandlersAndSameMethodGroupsMatch()
        {
            DEventMethod second = () => _heard.Add("second");
            // The first handler unbinds the second before it runs. Unbinding Count through a new
            // method-group delegate still matches, so nothing is heard.
            _model.EventManager.Bind("Ev", () => _model.EventManager.UnBind("Ev", second));
            _model.EventManager.Bind("Ev", second);
            _model.EventManager.Bind("Ev", Count);
            _model.EventManager.UnBind("Ev", Count);
            _model.EventManager.Invoke("Ev");
            Assert.Empty(_heard);
        }

        private void Count() => _heard.Add("count");

        [Fact]
        public void GettersConvertWidthsAndIncRaisesTheNewInt()
        {
            _model.Set("FrogJumpPosition", 3);
            Assert.Equal(3f, _model.GetFloat("FrogJumpPosition"));
            // The int 3 reads back as both float and ulong. A missing key yields the given default
            // without being added.
            Assert.Equal(3UL, _model.Get("FrogJumpPosition", 0UL));
            Assert.Equal(8, _model.Get("MaxPlayerCount", 8));
            Assert.False(_model.ContainsKey("MaxPlayerCount"));

            _model.EventManager.Bind<int>("OnBetArrayIndexChanged", v => _heard.Add(v));
            // Inc on a missing key gives 1 and Dec by 2 then gives -1; each raises the new int.
            _model.Inc("BetArrayIndex");
            _model.Dec("BetArrayIndex", 2);
            Assert.Equal(new object[] { 1, -1 }, _heard);
        }

        [Fact]
        public void TranslationFormatsArgumentsAndFallsBackToTheKey()
        {
            // The argument fills the text's placeholder, and an unknown key returns the key
            // itself.
            Assert.Equal("Player 3 disconnected", Text.Get("app.ui.unplugged", 3));
            Assert.Equal("app.no.such", Text.Get("app.no.such"));
        }
    }
}
