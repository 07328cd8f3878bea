/*
 * Checks the engine layer the game runs on: Instantiate copying, activation and destroy callbacks,
 * nested coroutines, InvokeRepeating, and loading a prefab from a text file. EngineProbe appends
 * each callback to a static log with its object name or frame count. EngineProbeView only holds
 * fields for the prefab test to fill. The test constructor resets PlayerLoop and clears the log,
 * so each test sees only its own entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EngineProbe : MonoBehaviour
{
    public static List<string> log = new List<string>();
    public GameObject inner;
    public Transform outer;
    /// <summary>
    /// secret is private but serialized, so a copy carries it; scratch is NonSerialized, so a copy
    /// gets 0.
    /// </summary>
    [SerializeField] int secret;
    [NonSerialized] public int scratch;
    public int Secret { get { return secret; } set { secret = value; } }
    void Awake() { log.Add("Awake " + name); }
    void OnEnable() { log.Add("OnEnable " + name); }
    void OnDisable() { log.Add("OnDisable " + name); }
    void OnDestroy() { log.Add("OnDestroy " + name); }
    void Tick() { log.Add("Tick " + Time.frameCount); }
    /// <summary>
    /// Outer yields Inner, so its last line runs only after Inner ends, including Inner's trailing
    /// null yield.
    /// </summary>
    public IEnumerator Outer() { log.Add("start"); yield return Inner(); log.Add("after inner " + Time.frameCount); }
    IEnumerator Inner() { yield return new WaitForSeconds(0.5f); log.Add("waited " + Time.frameCount); yield return null; }
}

public class EngineProbeView : MonoBehaviour
{
    public EngineProbe mProbe;
    public GameObject okButton;
    public string title;
    public EngineProbe[] mSlots;
}

public class EngineTests
{
    public EngineTests() { PlayerLoop.Reset(); EngineProbe.log.Clear(); }

    [Fact]
    public void InstantiateCopiesSerializedFieldsAndPointsInnerReferencesAtTheCopy()
    {
        GameObject outside = new GameObject("outside");
        GameObject root = new GameObject("root");
        GameObject child = new GameObject("child");
        child.transform.SetParent(root.transform);
        EngineProbe p = root.AddComponent<EngineProbe>();
        p.inner = child; p.outer = outside.transform; p.Secret = 7; p.scratch = 9;
        root.transform.position = new Vector3(1, 2, 3);
        EngineProbe.log.Clear();

        // Instantiating a component clones its whole GameObject and returns the copy's matching
        // component.
        EngineProbe copy = UnityEngine.Object.Instantiate(p);

        Assert.NotSame(p, copy);
        Assert.Equal("root(Clone)", copy.name);
        // inner points into the copied tree, so it is remapped to the copy's child. outer points
        // outside the tree and keeps the same object.
        Assert.Same(copy.transform.Find("child").gameObject, copy.inner);
        Assert.Same(outside.transform, copy.outer);
        Assert.Equal(7, copy.Secret);
        Assert.Equal(0, copy.scratch);
        Assert.Equal(new Vector3(1, 2, 3), copy.transform.position);
        Assert.Equal(new[] { "Awake root(Clone)", "OnEnable root(Clone)" }, EngineProbe.log);
    }

    [Fact]
    public void SetActiveRunsOnEnableOnDisableDownTheTreeAndDestroyLandsAtTheEndOfTheFrame()
    {
        GameObject root = new GameObject("root");
        GameObject child = new GameObject("child");
        child.transform.SetParent(root.transform);
        child.AddComponent<EngineProbe>();
        root.SetActive(false);
        Assert.False(child.activeInHierarchy);
        Assert.True(child.activeSelf);
        root.SetActive(true);
        // Awake and OnEnable run at AddComponent. Deactivating root disables the child though its
        // activeSelf stays true. Reactivating enables it again without a second Awake.
        Assert.Equal(new[] { "Awake child", "OnEnable child", "OnDisable child", "OnEnable child" }, EngineProbe.log);
        Assert.Same(child, GameObject.Find("root/child"));

        UnityEngine.Object.Destroy(root);
        // Destroy is deferred, so the object still compares non-null until the frame ends. After
        // that, both == null and the bool conversion report it destroyed, though the C# reference
        // remains.
        Assert.True(child != null);
        PlayerLoop.RunFrame(0.1f);
        Assert.True(child == null);
        Assert.False(child);
        Assert.Null(GameObject.Find("root"));
        Assert.Equal("OnDestroy child", EngineProbe.log[EngineProbe.log.Count - 1]);
    }

    [Fact]
    public void CoroutineWaitsForSecondsInsideANestedEnumerator()
    {
        EngineProbe p = new GameObject("p").AddComponent<EngineProbe>();
        p.StartCoroutine(p.Outer());
        PlayerLoop.RunFrame(0.25f);
        // GetRange(2, ...) skips the Awake and OnEnable entries from AddComponent. After 0.25 s
        // only "start" is logged.
        Assert.Equal(new[] { "start" }, EngineProbe.log.GetRange(2, EngineProbe.log.Count - 2));
        PlayerLoop.RunFrames(2, 0.25f);
        // Two more 0.25 s frames finish the 0.5 s wait in frame 2 ("waited 2"). Inner's null yield
        // then pushes Outer's last line to frame 3.
        Assert.Equal(new[] { "start", "waited 2", "after inner 3" }, EngineProbe.log.GetRange(2, EngineProbe.log.Count - 2));
    }

    [Fact]
    public void InvokeRepeatingFiresOnTimeUntilCancelled()
    {
        EngineProbe p = new GameObject("p").AddComponent<EngineProbe>();
        p.InvokeRepeating("Tick", 0.25f, 0.5f);
        // Eight 0.125 s frames make 1.0 s. Ticks land at 0.25 s (frame 2) and 0.75 s (frame 6),
        // and the next is still pending, so IsInvoking is true.
        PlayerLoop.RunFrames(8, 0.125f);
        Assert.True(p.IsInvoking("Tick"));
        p.CancelInvoke("Tick");
        // After CancelInvoke the next eight frames add no ticks.
        PlayerLoop.RunFrames(8, 0.125f);
        Assert.Equal(new[] { "Tick 2", "Tick 6" }, EngineProbe.log.FindAll(s => s.StartsWith("Tick")));
        Assert.False(p.IsInvoking());
    }

    [Fact]
    public void PrefabFileWiresUnsetFieldsToChildrenNamedLikeThem()
    {
        string dir = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(dir, "UI"));
        File.WriteAllText(Path.Combine(dir, "UI", "View.prefab"),
            "View\n  [EngineProbeView]\n    title = \"Hello world\"\n    okButton = @View/Panel/Ok\n    mSlots.Length = 2\n" +
            "  Panel\n    Ok\n  Probe\n    active = false\n    [EngineProbe]\n");
        Resources.Root = dir;
        try
        {
            GameObject prefab = Resources.Load<GameObject>("UI/View");
            Assert.Empty(EngineProbe.log);
            EngineProbeView view = UnityEngine.Object.Instantiate(prefab).GetComponent<EngineProbeView>();
            Assert.Equal("Hello world", view.title);
            Assert.Same(view.transform.Find("Panel/Ok").gameObject, view.okButton);
            Assert.Same(view.transform.Find("Probe").GetComponent<EngineProbe>(), view.mProbe);
            Assert.Equal(2, view.mSlots.Length);
            // Probe is inactive in the file, so neither loading nor Instantiate runs its Awake or
            // OnEnable, and the log stays empty.
            Assert.Empty(EngineProbe.log);
        }
        finally { Resources.Root = null; Directory.Delete(dir, true); }
    }
}
