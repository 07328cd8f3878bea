/*
 * Shows a text cursor by appending the cursor string to a tk2d text input's label. On devices,
 * LateUpdate shows text plus cursor while the touch keyboard is open and plain text otherwise. In
 * the editor, the first click on the input's selection button appends the cursor, and a press on
 * any other UI item trims it off again. Any text change re-appends it. isSelected is the state
 * shared by the click and press handlers.
 */
using UnityEngine;

public class InputTextCursor : MonoBehaviour {
    public tk2dUITextInput textInput;
    public string cursor;


    private bool isSelected = false;


    void Start() {
        this.textInput.selectionBtn.OnClick += textInputClick;
        this.textInput.OnTextChange += OnTextChange;
        // Clears the input's own cursor label so that only this component's cursor is drawn.
        if (this.textInput.cursor != null) {
            tk2dUILabel label = this.textInput.cursor.GetComponent<tk2dUILabel>();
            if (label != null)
                label.text = string.Empty;
        }
        if (tk2dUIManager.Instance__NoCreate != null) {
            tk2dUIManager.Instance.OnAnyPress += AnyPress;
        }
    }

    void Enable() {
        tk2dUIManager.Instance.OnInputUpdate += KeyboardStateUpdate;
    }

    void OnDisable() {
        tk2dUIManager.Instance.OnInputUpdate -= KeyboardStateUpdate;
    }

    void KeyboardStateUpdate() {
        float h = TouchScreenKeyboard.area.height;
        if (h <= 1.0f) {
            if (this.textInput.Text != this.textInput.inputLabel.text)
                this.textInput.inputLabel.text = this.textInput.Text;
        } else {
            this.textInput.inputLabel.text = this.textInput.Text + this.cursor;
        }
    }

    void LateUpdate() {
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) {
            float h = TouchScreenKeyboard.area.height;
            if (h <= 1.0) {
                if (this.textInput.Text != this.textInput.inputLabel.text)
                    this.textInput.inputLabel.text = this.textInput.Text;
            } else
                this.textInput.inputLabel.text = this.textInput.Text + this.cursor;
        }
    }

    void textInputClick() {
        // Appends the cursor only on the first click, so repeated clicks do not stack cursors.
        if (!this.isSelected)
            OnTextChange(null);

        this.isSelected = true;
    }

    void OnTextChange(tk2dUITextInput input) {
        this.textInput.inputLabel.text = this.textInput.Text + this.cursor;
    }

    void AnyPress() {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            if (this.isSelected && tk2dUIManager.Instance.PressedUIItem != this.textInput.selectionBtn) {
                this.isSelected = false;
                // Strips one trailing character, which is the cursor when it is a single
                // character; for example, label "abc|" becomes "abc".
                this.textInput.inputLabel.text = this.textInput.inputLabel.text.Substring(0, this.textInput.inputLabel.text.Length - 1);
            }
        }
    }

    void GUI() { }
}
