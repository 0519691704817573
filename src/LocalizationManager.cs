using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Looks up interface texts by id in one language column of Resources/Localization.xml.
/// </summary>
public class LocalizationManager
{
    public static LocalizationManager i = new LocalizationManager();

    private Dictionary<string, XMLLocalizedStringNode> nodes;
    private System.Func<XMLLocalizedStringNode, string> column = node => node.en;

    /// <summary>
    /// Takes a SystemLanguage name; languages without a column fall back to English.
    /// </summary>
    public void init(string languageName)
    {
        if (nodes == null)
        {
            LoadTexts();
        }
        switch (languageName)
        {
            case "German":
                column = node => node.de;
                break;
            case "Spanish":
                column = node => node.es;
                break;
            case "French":
                column = node => node.fr;
                break;
            case "Italian":
                column = node => node.it;
                break;
            case "Chinese":
            case "ChineseSimplified":
            case "ChineseTraditional":
                column = node => node.zh;
                break;
            default:
                column = node => node.en;
                break;
        }
    }

    /// <summary>
    /// An id with no entry gives the id itself, and an empty translation gives the English text.
    /// </summary>
    public string GetText(string id)
    {
        if (nodes == null)
        {
            LoadTexts();
        }
        if (!nodes.TryGetValue(id, out XMLLocalizedStringNode node))
        {
            return id;
        }
        string text = column(node);
        return string.IsNullOrEmpty(text) ? node.en : text;
    }

    public static SystemLanguage GetApplicationSystemLanguage()
    {
        return Application.systemLanguage;
    }

    private void LoadTexts()
    {
        string xml = Resources.Load<TextAsset>("Localization").text;
        XmlSerializer serializer = new XmlSerializer(typeof(XMLLocalizedStringContainer));
        XMLLocalizedStringContainer container;
        using (StringReader reader = new StringReader(xml))
        {
            container = (XMLLocalizedStringContainer)serializer.Deserialize(reader);
        }
        nodes = new Dictionary<string, XMLLocalizedStringNode>();
        foreach (XMLLocalizedStringNode node in container.xmlLocalizedStringNodes)
        {
            nodes[node.id] = node;
        }
    }
}
