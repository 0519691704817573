/*
 * Maps the localisation XML for XmlSerializer: a "stringresources" root holds a "strings" list of
 * "string" elements. Each element carries an id attribute and one child element per language
 * field, and a missing child leaves its field null.
 */
using System.Collections.Generic;

[System.Xml.Serialization.XmlRootAttribute("stringresources")]
public class XMLLocalizedStringContainer

{
    [System.Xml.Serialization.XmlArrayAttribute("strings")]
    [System.Xml.Serialization.XmlArrayItemAttribute("string")]
    public List<XMLLocalizedStringNode> xmlLocalizedStringNodes = new List<XMLLocalizedStringNode>();

}

public class XMLLocalizedStringNode
{
    [System.Xml.Serialization.XmlAttributeAttribute("id")]
    public string id;
    public string en;
    public string sk;
    public string es;
    public string zh;
    public string it;
    public string de;
    public string fr;
    public string chn;
    public string chns;
}
