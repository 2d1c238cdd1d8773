using System;
using System.Collections.Generic;
using FenneLia.Components;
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
    /// <summary>A pooled chip: it points into its own tree, at a shared sprite and at plain data.</summary>
    public class Chip : MonoBehaviour, IPoolable
    {
        public Transform Light;
        public Sprite Art;
        public List<Spot> Spots = new List<Spot>();
        public bool IsUsed { get; private set; }

        public void Reused()
        {
            IsUsed = true;
            gameObject.SetActive(true);
        }

        public void Released()
        {
            IsUsed = false;
            gameObject.SetActive(false);
        }

        [Serializable]
        public class Spot
        {
            public Transform At;
            public int Score;
        }
    }

    [Collection("Engine")]
    public class EngineTests : IDisposable
    {
        private readonly GameObject _root = new GameObject("test");

        private static void Frames(float seconds, float step = 0.1f)
        {
            for (var t = 0f; t < seconds - 1e-4f; t += step) EngineHost.Frame(step);
        }

        public void Dispose()
        {
            Object.Destroy(_root);
            EngineHost.Frame(0);
        }

        [Fact]
        public void PoolClonesUnderItsParentWithTheirOwnCopiesAndReusesThem()
        {
            var template = new GameObject("chip", typeof(Chip)).GetComponent<Chip>();
            template.transform.SetParent(_root.transform);
            template.Light = new GameObject("light").transform;
            template.Light.SetParent(template.transform);
            template.Art = new Sprite();
            template.Spots.Add(new Chip.Spot { At = template.Light, Score = 5 });
            var pool = new ObjPool<Chip>();

            pool.Create(template, _root.transform);
            pool.Create(template, _root.transform);

            var first = pool.List[0];
            Assert.Equal(_root.transform, first.transform.parent);
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal(first.transform, first.Light.parent);
            Assert.Same(template.Art, first.Art);
            Assert.NotSame(template.Spots[0], first.Spots[0]);
            Assert.Equal(first.Light, first.Spots[0].At);
            Assert.Equal(5, first.Spots[0].Score);

            var a = pool.Reuse(new Vector2(10, 20));
            var b = pool.Reuse(Vector2.zero);
            Assert.Same(first, a);
            Assert.Same(pool.List[1], b);
            Assert.True(a.gameObject.activeSelf);
            Assert.Equal(new Vector2(10, 20), a.GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal(2, pool.CountActive);

            pool.Release(a);
            Assert.False(a.gameObject.activeSelf);
            Assert.Equal(1, pool.CountInactive);
            Assert.Same(a, pool.Reuse());
        }

        [Fact]
        public void KfPanelHidesByNameAfterItsTimeUnlessShownAgain()
        {
            var panel = new GameObject("kf", typeof(KFPanelAnimations), typeof(Animator)).GetComponent<KFPanelAnimations>();
            panel.transform.SetParent(_root.transform);
            panel.AmountText = new GameObject("amount", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            panel.Anima = panel.GetComponent<Animator>();

            panel.ShowTimed(1f, 250);
            Assert.Equal("2.50x", panel.AmountText.text);
            Assert.Equal("Start", panel.Anima.State);
            Frames(0.6f);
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
            hint.GetComponent<Animator>().AddEvent("Play", nameof(OutUIHint.Hide), 0.5f);

            hint.Play(new Vector3(5, 7, 9));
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
            Assert.Equal(Color.clear, copy.GetComponent<Image>().color);

            group.GetComponent<CanvasGroup>().alpha = 0.5f;
            EngineHost.Frame(0.1f);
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

            rect.SetPivotInWorldSpace(new Vector3(150, 75, 0));

            Assert.Equal(new Vector2(0, 0), rect.pivot);
            Assert.Equal(new Vector3(150, 75, 0), rect.GetPivotInWorldSpace());
            var after = new Vector3[4];
            rect.GetWorldCorners(after);
            Assert.Equal(corners, after);
        }

        [Fact]
        public void WheelFitsBeforeEachRenderOnlyWhileEnabled()
        {
            var area = new GameObject("area").GetComponent<RectTransform>();
            area.transform.SetParent(_root.transform);
            area.sizeDelta = new Vector2(100, 100);
            var wheel = new GameObject("wheel").AddComponent<WheelScaler>();
            wheel.FitInto = area;
            wheel.transform.SetParent(_root.transform);
            wheel.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);

            EngineHost.Frame(0.1f);
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), wheel.transform.localScale);

            wheel.gameObject.SetActive(false);
            wheel.transform.localScale = Vector3.one;
            EngineHost.Frame(0.1f);
            Assert.Equal(Vector3.one, wheel.transform.localScale);
        }

        [Fact]
        public void SecondWebBridgeDestroysItselfAtTheEndOfTheFrame()
        {
            var first = new GameObject("a", typeof(ElvoMex.Internal.Tcp.WebClient.WebSocketBridge));
            first.transform.SetParent(_root.transform);
            var second = new GameObject("b", typeof(ElvoMex.Internal.Tcp.WebClient.WebSocketBridge));
            second.transform.SetParent(_root.transform);

            Assert.Equal("WebSocketBridge", first.name);
            Assert.True(second);
            first.SetActive(false);
            EngineHost.Frame(0);
            Assert.False(second);
            Assert.True(second == null);
            Assert.Single(_root.transform);
        }
    }
}
