/*
 * Captures a label's anchored position, size delta and font size, either from explicit values,
 * from another instance or straight from a MultiLanguageLabel, and RestoreRect writes all three
 * back onto a label; being serializable, instances can be stored and edited in the inspector.
 */
using UnityEngine;

// Representing essential attributes for language ui
[System.Serializable]
public class EssentialRectTransfom
{
    public Vector2 _position;
    public Vector2 _size;
    public int _fontSize;

    public EssentialRectTransfom (Vector2 _position, Vector2 _size, int _fontSize)
    {
        this._position = _position;
        this._size = _size;
        this._fontSize = _fontSize;
    }

    public EssentialRectTransfom (EssentialRectTransfom t)
    {
        this._position = t._position;
        this._size = t._size;
        this._fontSize = t._fontSize;
    }

    public EssentialRectTransfom (MultiLanguageLabel label)
    {
        this._position = label.rectTransform.anchoredPosition;
        this._size = label.rectTransform.sizeDelta;
        this._fontSize = label.fontSize;
    }

    /// <summary>
    /// Overwrites any layout or font size set on the label since the capture.
    /// </summary>
    public void RestoreRect (MultiLanguageLabel label)
    {
        label.rectTransform.anchoredPosition = this._position;
        label.rectTransform.sizeDelta = this._size;
        label.fontSize = this._fontSize;
    }
}
