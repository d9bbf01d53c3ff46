/*
 * Copies the assigned input field's current text into a given Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InputField : MonoBehaviour
{
    public InputField inputField;

    public void Show(Text txt)
    {
        txt.text = inputField.text;
    }
}
