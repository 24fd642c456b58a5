/*
 * InputField subclass whose SelectALL focuses the field, then selects its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawInput : InputField {

    public DrawInput()
    {

    }

    public void SelectALL()
    {
        this.ActivateInputField();
        this.SelectAll();
    }
}
