/*
 * Unit-tests single components hung under a "test" root object, advancing time through
 * EngineHost.Frame on the shared frame loop. Dispose destroys the root and runs a zero-length
 * frame so the deferred destroy finishes before the next test.
 */
using System;
using SolreTec;
using SolreTec.Balloon;
using SolreTec.Plinko;
using SolreTec.Tower;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    [Collection("Engine")]
    public class EngineTests : IDisposable
    {
        private readonly GameObject _root = new GameObject("test");

        private static void Frames(float seconds, float step = 0.1f)
        {
            // The 1e-4 margin keeps float sums from adding a step: 0.6 seconds at 0.1 gives
            // exactly six frames.
            for (var t = 0f; t < seconds - 1e-4f; t += step) EngineHost.Frame(step);
        }

        public void Dispose()
        {
            Object.Destroy(_root);
            EngineHost.Frame(0);
        }

        [Fact]
        public void KfPanelHidesByNameAfterItsTimeUnlessShownAgain()
        {
            var panel = new GameObject("kf", typeof(KFPanelAnimations), typeof(Animator)).GetComponent<KFPanelAnimations>();
            panel.transform.SetParent(_root.transform);
            panel.AmountText = new GameObject("amount", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            panel.Anima = panel.GetComponent<Animator>();

            // The amount is in hundredths, so 250 shows as "2.50x".
            panel.ShowTimed(1f, 250);
            Assert.Equal("2.50x", panel.AmountText.text);
            Assert.Equal("Start", panel.Anima.State);
            Frames(0.6f);
            // The second show at 0.6 s restarts the one-second timer. At 1.2 s only 0.6 s have
            // passed since then, so the panel still shows Start, and at 1.7 s it is Out.
            panel.ShowTimed(1f, 300);
            Frames(0.6f);
            Assert.Equal("Start", panel.Anima.State);
            Frames(0.5f);
            Assert.Equal("Out", panel.Anima.State);
        }

        [Fact]
        public void HintHidesItselfFromItsAnimationEvent()
        {
            var hint = new GameObject("hint", typeof(OutUIHint), typeof(Animator)).GetComponent<OutUIHint>();
            hint.transform.SetParent(_root.transform);
            // An animation event at 0.5 s into "Play" calls Hide, so the hint stays active at 0.4
            // s and is hidden by 0.6 s.
            hint.GetComponent<Animator>().AddEvent("Play", nameof(OutUIHint.Hide), 0.5f);

            hint.Play(new Vector3(5, 7, 9));
            // Play keeps only the y of the point it is given: (5, 7, 9) becomes (0, 7, 0).
            Assert.Equal(new Vector3(0, 7, 0), hint.transform.position);
            Frames(0.4f);
            Assert.True(hint.gameObject.activeSelf);
            Frames(0.2f);
            Assert.False(hint.gameObject.activeSelf);
        }

        [Fact]
        public void CopyStageStartsClearThenFollowsItsSourceInWorldSpace()
        {
            var group = new GameObject("group", typeof(CanvasGroup));
            group.transform.SetParent(_root.transform);
            var source = new GameObject("source", typeof(Image)).GetComponent<Image>();
            source.transform.SetParent(group.transform);
            // The source sits at local (10, 0, 0) inside a group scaled by 2 and turned 90° about
            // z. Its world position is therefore (0, 20, 0) and its world z rotation is 90°.
            group.transform.localScale = new Vector3(2, 2, 1);
            group.transform.localRotation = Quaternion.Euler(0, 0, 90);
            source.transform.localPosition = new Vector3(10, 0, 0);
            source.color = new Color(1, 0, 0, 1);
            var copy = new GameObject("copy", typeof(Image), typeof(CopyStage)).GetComponent<CopyStage>();
            copy.transform.SetParent(_root.transform);
            copy.SourceImage = source;
            copy.SourceAlpha = group.GetComponent<CanvasGroup>();
            group.GetComponent<CanvasGroup>().alpha = 0;

            EngineHost.Frame(0.1f);
            // At a group alpha of 0 the copy is fully clear.
            Assert.Equal(Color.clear, copy.GetComponent<Image>().color);

            group.GetComponent<CanvasGroup>().alpha = 0.5f;
            EngineHost.Frame(0.1f);
            // At a group alpha of 0.5 the copy takes the source's red at half alpha, and also its
            // world position and rotation.
            Assert.Equal(new Color(1, 0, 0, 0.5f), copy.GetComponent<Image>().color);
            Assert.True(new Vector3(0, 20, 0) == copy.transform.position, copy.transform.position.ToString());
            Assert.Equal(90f, copy.transform.eulerAngles.z, 3);
        }

        [Fact]
        public void PivotMovesInWorldSpaceWithoutMovingTheRect()
        {
            var rect = new GameObject("block").GetComponent<RectTransform>();
            rect.transform.SetParent(_root.transform);
            rect.sizeDelta = new Vector2(100, 50);
            rect.position = new Vector3(200, 100, 0);
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);

            // The 100 by 50 rect at (200, 100) starts with a centred pivot, so its corners run
            // from 150 to 250 and from 75 to 125. The point (150, 75) is its lower-left corner, so
            // the pivot becomes (0, 0) while the corners stay put.
            rect.SetPivotInWorldSpace(new Vector3(150, 75, 0));

            Assert.Equal(new Vector2(0, 0), rect.pivot);
            Assert.Equal(new Vector3(150, 75, 0), rect.GetPivotInWorldSpace());
            var after = new Vector3[4];
            rect.GetWorldCorners(after);
            Assert.Equal(corners, after);
        }

        [Fact]
        public void SecondWebBridgeDestroysItselfAtTheEndOfTheFrame()
        {
            var first = new GameObject("a", typeof(ElvoMex.Internal.Tcp.WebClient.WebSocketBridge));
            first.transform.SetParent(_root.transform);
            var second = new GameObject("b", typeof(ElvoMex.Internal.Tcp.WebClient.WebSocketBridge));
            second.transform.SetParent(_root.transform);

            // The first bridge renames itself. The second still exists until the frame ends.
            Assert.Equal("WebSocketBridge", first.name);
            Assert.True(second);
            first.SetActive(false);
            EngineHost.Frame(0);
            // After the frame the second bridge is gone, which Unity's null overload reports as
            // false and as null, and only the first stays under the root.
            Assert.False(second);
            Assert.True(second == null);
            Assert.Single(_root.transform);
        }
    }
}
