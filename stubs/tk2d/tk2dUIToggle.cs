// Stand-in for 2D Toolkit's toggles (tk2dUIToggleButton, tk2dUIToggleControl, tk2dUIToggleButtonGroup) and the game's
// tk2dCheckboxGroup: a tap on a toggle's uiItem flips it, or, in a group, selects it; the group keeps SelectedIndex,
// shows each button's on/off state objects and raises OnChange (and its SendMessage target's method) on a change; a
// checkbox group reads and sets which of its checkboxes are on.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
    public tk2dUIItem uiItem;
    public GameObject onStateGO, offStateGO;
    [SerializeField] bool isOn;
    internal tk2dUIToggleButtonGroup group;

    public bool IsOn
    {
        get { return isOn; }
        // Setting IsOn here only shows the state objects; the 2D Toolkit toggle button also raises
        // its OnToggle event, which this stub lacks.
        set
        {
            isOn = value;
            if (onStateGO != null) onStateGO.SetActive(value);
            if (offStateGO != null) offStateGO.SetActive(!value);
        }
    }

    protected virtual void Awake() { if (uiItem == null) uiItem = GetComponent<tk2dUIItem>(); IsOn = isOn; }

    void OnEnable() { if (uiItem != null) uiItem.OnClick += Tapped; }

    void OnDisable() { if (uiItem != null) uiItem.OnClick -= Tapped; }

    void Tapped()
    {
        if (group != null) group.Select(this);
        else IsOn = !IsOn;
    }
}

public class tk2dUIToggleControl : tk2dUIToggleButton
{
    public tk2dUILabel lblDesc;
}

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    [SerializeField] tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];
    [SerializeField] int selectedIndex;
    public GameObject sendMessageTarget;
    public string SendMessageOnChangeMethodName = "";
    public event Action<tk2dUIToggleButtonGroup> OnChange;

    public tk2dUIToggleButton[] ToggleBtns { get { return toggleBtns; } }

    public int SelectedIndex
    {
        get { return selectedIndex; }
        set
        {
            if (value == selectedIndex) return;
            selectedIndex = value;
            Show();
            if (OnChange != null) OnChange(this);
            if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnChangeMethodName)) sendMessageTarget.SendMessage(SendMessageOnChangeMethodName, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Awake() { AddNewToggleButtons(toggleBtns); }

    public void AddNewToggleButtons(tk2dUIToggleButton[] buttons)
    {
        toggleBtns = buttons;
        foreach (tk2dUIToggleButton b in toggleBtns) if (b != null) b.group = this;
        Show();
    }

    internal void Select(tk2dUIToggleButton b) { SelectedIndex = Array.IndexOf(toggleBtns, b); }

    void Show() { for (int i = 0; i < toggleBtns.Length; i++) if (toggleBtns[i] != null) toggleBtns[i].IsOn = i == selectedIndex; }
}

public class tk2dCheckboxGroup : MonoBehaviour
{
    public tk2dUIToggleControl[] ToggleCheckboxs = new tk2dUIToggleControl[0];

    public List<int> SelectedIndices()
    {
        List<int> on = new List<int>();
        for (int i = 0; i < ToggleCheckboxs.Length; i++) if (ToggleCheckboxs[i] != null && ToggleCheckboxs[i].IsOn) on.Add(i);
        return on;
    }

    public void SetSelectedIndices(List<int> indices)
    {
        for (int i = 0; i < ToggleCheckboxs.Length; i++) if (ToggleCheckboxs[i] != null) ToggleCheckboxs[i].IsOn = indices.Contains(i);
    }
}
