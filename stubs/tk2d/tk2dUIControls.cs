// Stand-in for 2D Toolkit's tk2dUIProgressBar, tk2dUITextInput, tk2dUIMask, tk2dCameraAnchor, tk2dUITweenItem,
// tk2dUIIconButton and the game's tk2dUIModel: nothing is drawn. A progress bar keeps its Value (0..1); a text input
// keeps Text, shows it on its inputLabel and takes typing from the host through SimulateTyping(text), raising
// OnTextChange; a mask keeps its size; a UI model is a model prefab from the resources folder whose Spine skeleton
// plays the animations asked for.
using System;
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
    [SerializeField] float percent;

    public float Value { get { return percent; } set { percent = Mathf.Clamp01(value); } }
}

public class tk2dUITextInput : MonoBehaviour
{
    public tk2dUIItem selectionBtn;
    public tk2dUILabel inputLabel;
    public GameObject cursor;
    [SerializeField] string text = "";
    public event Action<tk2dUITextInput> OnTextChange;

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; if (inputLabel != null) inputLabel.text = text; }
    }

    // What the keyboard does: the text becomes what was typed and the input tells its listeners.
    public void SimulateTyping(string typed)
    {
        Text = typed;
        if (OnTextChange != null) OnTextChange(this);
    }
}

public class tk2dUIMask : MonoBehaviour
{
    public Vector2 size = new Vector2(100, 100);

    public void Build() { }
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public Camera AnchorCamera { get; set; }
}

public class tk2dUITweenItem : MonoBehaviour { }

public class tk2dUIIconButton : MonoBehaviour { }

public class tk2dUIModel : MonoBehaviour
{
    SkeletonAnimation skeleton;

    public static tk2dUIModel Load(string path, Vector3 position, Quaternion rotation)
    {
        UnityEngine.Object res = Resources.Load(path);
        if (res == null) { Debug.LogError("tk2dUIModel: no model " + path); return null; }
        GameObject go = (GameObject)Instantiate(res, position, rotation);
        tk2dUIModel model = go.GetComponent<tk2dUIModel>();
        if (model == null) model = go.AddComponent<tk2dUIModel>();
        model.skeleton = go.GetComponentInChildren<SkeletonAnimation>();
        return model;
    }

    public static void UnLoad(tk2dUIModel model) { if (model != null) Destroy(model.gameObject); }

    public void Play(string name, bool loop)
    {
        if (skeleton == null) return;
        skeleton.loop = loop;
        skeleton.AnimationName = name;
    }

    public float GetAnimationLength(string name) { return skeleton == null ? 0f : skeleton.GetAnimationLength(name); }
}
