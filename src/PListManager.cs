/*
 * Converts plist XML text to nested Hashtable values and back. Parsing merges the top-level dict
 * into the caller's table, replacing equal keys and keeping the rest. Saving writes keys in sorted
 * order, so the same table always gives the same text.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

// Reads and writes an XML property list: dict as Hashtable, array as ArrayList, string, integer as
// int, real as double, true/false as bool. Only the plain XML form is handled: every caller passes
// false for both flags.
public class PListManager
{
    public static void ParsePListFile(string xmlText, ref Hashtable plist, bool binary, bool encrypted)
    {
        // The root's first child must be a dict: with no child, First throws
        // InvalidOperationException, and any other element fails the cast.
        Hashtable read = (Hashtable)Read(XDocument.Parse(xmlText).Root.Elements().First());
        foreach (DictionaryEntry entry in read)
        {
            plist[entry.Key] = entry.Value;
        }
    }

    public static void SavePlistToFile(string xmlFile, Hashtable plist, bool binary, bool encrypted)
    {
        XDocument doc = new XDocument(new XElement("plist", new XAttribute("version", "1.0"), Write(plist)));
        File.WriteAllText(xmlFile, doc.ToString());
    }

    private static object Read(XElement e)
    {
        switch (e.Name.LocalName)
        {
            case "dict":
                Hashtable dict = new Hashtable();
                XElement[] items = e.Elements().ToArray();
                // Elements pair up as key then value; with an odd count the last one is dropped,
                // so five elements give two entries.
                for (int i = 0; i + 1 < items.Length; i += 2)
                {
                    dict[items[i].Value] = Read(items[i + 1]);
                }
                return dict;
            case "array":
                return new ArrayList(e.Elements().Select(Read).ToArray());
            case "integer":
                // int.Parse throws OverflowException for an integer outside the int range.
                return int.Parse(e.Value, CultureInfo.InvariantCulture);
            case "real":
                return double.Parse(e.Value, CultureInfo.InvariantCulture);
            case "true":
                return true;
            case "false":
                return false;
            default:
                // string and any element not named above, such as date or data, come back as their
                // text.
                return e.Value;
        }
    }

    private static XElement Write(object value)
    {
        if (value is Hashtable dict)
        {
            return new XElement("dict", dict.Keys.Cast<object>().OrderBy(k => k.ToString())
                .SelectMany(k => new[] { new XElement("key", k), Write(dict[k]) }));
        }
        if (value is IList list)
        {
            return new XElement("array", list.Cast<object>().Select(Write));
        }
        if (value is bool b)
        {
            return new XElement(b ? "true" : "false");
        }
        if (value is int i)
        {
            return new XElement("integer", i.ToString(CultureInfo.InvariantCulture));
        }
        if (value is double || value is float)
        {
            // Floats are written as real with round-trip formatting and read back as double.
            return new XElement("real", System.Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
        }
        return new XElement("string", value);
    }
}
