/*
 * Builds the single-game example and waits for counting seats 1 and 2 to appear. It checks that a
 * B1 press on seat 1 is counted, then awards a jackpot to seat 2 and checks that only seat 2's
 * jackpot value shows. The finally block cancels the awarded amount and destroys the built list,
 * even when an assertion fails.
 */
using System.Linq;
using SingleGameExample;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Cabinet;

namespace Tests
{
    /// <summary>
    /// The single-game example's seats, on the cabinet's devices and server.
    /// </summary>
    [Collection("Engine")]
    public class ExampleTests
    {
        private readonly Cabinet _cabinet;

        public ExampleTests(Cabinet cabinet) => _cabinet = cabinet;

        [Fact]
        public void EachDeviceGetsACountingSeatAndAPushedJackpotShowsOnItsOwn()
        {
            var list = Example.Build();
            try
            {
                // Searches the list's children again on each call, so it returns null until the
                // seat has spawned; the first Pump waits for both seats for this reason.
                CounterPlayer SeatOfIndex(int index) => list.GetComponentsInChildren<CounterPlayer>().FirstOrDefault(p => p.Index == index);
                Assert.True(Pump(() => SeatOfIndex(1) != null && SeatOfIndex(2) != null));
                Run(0.2f);
                Click(1, "B1");
                Assert.True(Pump(() => SeatOfIndex(1).Presses.text == "Player 1: 1 presses"));

                _cabinet.Server.Award(true, 2, 5000);
                // Includes inactive objects so that seat 1's hidden jackpot value can still be
                // found for the last check. 5000 hundredths shows as "50.00".
                TextMeshProUGUI Value(int index) => SeatOfIndex(index).GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == "Value" && t.transform.parent.name == "Jackpot");
                Assert.True(Pump(() => Value(2).gameObject.activeInHierarchy && Value(2).text == "50.00"));
                Assert.False(Value(1).gameObject.activeInHierarchy);
            }
            finally
            {
                // Passes the negative of the 5000 awarded to seat 2. One frame then runs so that
                // Unity's deferred Destroy has happened before the next test.
                _cabinet.Server.Charge(2, -5000);
                Object.Destroy(list.gameObject);
                EngineHost.Frame(0.02f);
            }
        }
    }
}
