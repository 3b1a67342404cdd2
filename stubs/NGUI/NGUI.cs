// Stand-in for the NGUI widgets and its Localization. Nothing is drawn: the console is the screen,
// so a label writes "name: text" to the log when its text is set.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    string shownText;

    public string text
    {
        get { return shownText; }
        set
        {
            shownText = value;
            Debug.Log(name + ": " + value);
        }
    }
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public static class Localization
{
    static Dictionary<string, string> texts;

    // The text of key in Resources/Localization.txt, one "key,text" a line; the key itself where
    // the table lacks it.
    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            foreach (var line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
            {
                var parts = line.TrimEnd('\r').Split(',', 2);
                if (parts.Length == 2) texts[parts[0]] = parts[1];
            }
        }
        return texts.TryGetValue(key, out var text) ? text : key;
    }
}
