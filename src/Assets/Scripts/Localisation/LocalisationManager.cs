using System.Collections.Generic;
using UnityEngine;

public class LocalisationManager
{
    private const string PATH = "Localisation/";
    private const string FONT_SUFFIX = "Font";
    private const string LOGO_SUFFIX = "Logo";
    private const string SHARE_MESSAGE_KEY = "share.result.";

    private static LocalisationManager instance = null;

    public LanguageType languageType;
    public Font currentFont;
    public Sprite pictureIco;

    private Dictionary<string, string> texts = new Dictionary<string, string>();

    public static LocalisationManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalisationManager(GetSystemLanguage());
            }
            return instance;
        }
    }

    public LocalisationManager(LanguageType language)
    {
        languageType = language;
        TextAsset t = Resources.Load(PATH + language) as TextAsset;
        if (t == null)
        {
            t = Resources.Load(PATH + LanguageType.English) as TextAsset;
        }
        if (t != null)
        {
            Parse(t.text);
        }
        currentFont = Resources.Load<Font>(PATH + language + FONT_SUFFIX);
        pictureIco = Resources.Load<Sprite>(PATH + language + LOGO_SUFFIX);
    }

    private static LanguageType GetSystemLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                return LanguageType.Chinese;
            default:
                return LanguageType.English;
        }
    }

    // one text a line: key=text, "\n" in the text stands for a line break
    private void Parse(string data)
    {
        foreach (string line in data.Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
            {
                texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
    }

    public string GetTextByKey(string key)
    {
        string text;
        if (key != null && texts.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public string GetResultScreenShareMessage(string resultSceneType)
    {
        return GetTextByKey(SHARE_MESSAGE_KEY + resultSceneType);
    }
}
