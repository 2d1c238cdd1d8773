/*
 * Calls shared helpers directly against the global Settings models and the running client. It
 * covers value formatting, device info and language, a PIN request and the reload routing of the
 * service states. Tests that change Settings restore the keys in finally blocks because those
 * models outlive the test.
 */
using org.ElvoMex.Core.FiniteStateMachine;
using SolreTec;
using SolreTec.Common.Internal.Client;
using SolreTec.MiniAppsCommon.Client;
using UniRx;
using UnityEngine.SceneManagement;
using Xunit;
using ZalmeNo.Internal.Proto.QuadaNia;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// The public helpers that the cabinet's own flow does not call: formats, device info,
    /// language, the PIN request and the service states' reload routing.
    /// </summary>
    [Collection("Engine")]
    public class ServiceTests
    {
        public ServiceTests(Cabinet cabinet)
        {
        }

        [Fact]
        public void ValuesAreHundredthsUnlessAValueFormatIsSet()
        {
            // Without ValueFormat, values are hundredths with two decimals: 12345 shows as
            // "123.45" and 7 as "0.07".
            Assert.Equal("123.45", 12345L.FormatValue());
            Assert.Equal("0.07", 7UL.FormatValue());
            Settings.Model.Set("ValueFormat", "{Value} {Custom}");
            Settings.Model.Set("P1Currency", "EUR");
            try
            {
                // With the format set, {Value} takes the raw number and {Custom} takes P1Currency.
                Assert.Equal("12345 EUR", 12345L.FormatValue());
            }
            finally
            {
                Settings.Model.Remove("ValueFormat");
                Settings.Model.Remove("P1Currency");
            }
        }

        [Fact]
        public void DeviceInfoAndLanguageLandInBothModels()
        {
            GameUtils.UpdateDeviceInfo("cabinet");
            // The token hex goes into GlobalModel; the model gets the name capitalized and the
            // token hex in upper case.
            Assert.Equal(GameClient.Instance.TokenHex, Settings.GlobalModel.GetString("Token", null));
            Assert.Equal("Cabinet", Settings.Model.GetString("Name", null));
            Assert.Equal(GameClient.Instance.TokenHex.ToUpper(), Settings.Model.GetString("TokenDeviceKey", null));

            // "EN" leaves NeedLangUpdate false, while "de" sets it and stores "de" as Language.
            // The test then sets "en" and clears the flag.
            GameUtils.UpdateLang("EN");
            Assert.False(Settings.Model.GetBool("NeedLangUpdate"));
            GameUtils.UpdateLang("de");
            Assert.True(Settings.Model.GetBool("NeedLangUpdate"));
            Assert.Equal("de", Settings.GlobalModel.GetString("Language", null));
            GameUtils.UpdateLang("en");
            Settings.Model.Set("NeedLangUpdate", false);
        }

        [Fact]
        public void APinRequestIsAnswered()
        {
            PClientResponse answer = null;
            // Errors are rethrown rather than ignored, and Pump waits for the answer to arrive.
            MiniAppsGameClient.Instance.RequestPin().Subscribe(r => answer = r, e => throw e);
            Assert.True(Pump(() => answer != null));
            Assert.Equal(PModule.PGamesUnknownOrAll, answer.Module);
        }

        [Fact]
        public void ServiceStatesLoadTheSceneOfThePendingReload()
        {
            var fsm = new FSM();
            CommonUtils.AddServiceStates(fsm);
            Settings.Model.Set("NeedLangUpdate", true);
            try
            {
                // With NeedLangUpdate set, the reload state loads GAME_MiniApps. A scene named in
                // GamesChangeNeedReload replaces it, and UnderConstruction takes priority over
                // both.
                fsm.Start(CommonUtils.GetReloadStateName());
                Assert.Equal("GAME_MiniApps", SceneManager.GetActiveScene().name);
                Settings.Model.Set("GamesChangeNeedReload", "GAME_Lobby");
                fsm.Change(CommonUtils.GetReloadStateName());
                Assert.Equal("GAME_Lobby", SceneManager.GetActiveScene().name);
                Settings.Model.Set("UnderConstruction", true);
                fsm.Change(CommonUtils.GetReloadStateName());
                Assert.Equal("UnderConstruction", SceneManager.GetActiveScene().name);
            }
            finally
            {
                // Resets the flags and reloads GAME_MiniApps so later tests find the usual scene.
                Settings.Model.Set("NeedLangUpdate", false);
                Settings.Model.Set("UnderConstruction", false);
                Settings.Model.Remove("GamesChangeNeedReload");
                SceneManager.LoadScene("GAME_MiniApps");
            }
        }
    }
}
