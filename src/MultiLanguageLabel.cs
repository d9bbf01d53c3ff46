using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text that shows language-table text in the game's language. textType chooses the table
/// (UI, SYSTEM or OBJECT texts) and is set per label in the inspector.
/// </summary>
public class MultiLanguageLabel : Text
{
    public UI_TEXT_TYPE textType = UI_TEXT_TYPE.UI;

    /// <summary>
    /// Shows the text of key in GameManager.language, with args filled in as strings. An empty key
    /// clears the label.
    /// </summary>
    public void SetText(string key, params object[] args)
    {
        if (string.IsNullOrEmpty(key))
        {
            text = string.Empty;
            return;
        }

        string[] strArgs = new string[args == null ? 0 : args.Length];
        for (int i = 0; i < strArgs.Length; i++)
        {
            strArgs[i] = args[i] == null ? string.Empty : args[i].ToString();
        }

        text = DataManager.Instance.TranslateKeyArgs(Singleton<GameManager>.instance.language, textType, key, strArgs);
    }

    /// <summary>
    /// Shows s as it is, without translation.
    /// </summary>
    public void SetCustomText(string s)
    {
        text = s;
    }
}
