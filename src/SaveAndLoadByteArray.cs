using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class SaveAndLoadByteArray : MonoBehaviour
{
    byte[] myByteArray;
    public string imageURL = "http://images.earthcam.com/ec_metros/ourcams/fridays.jpg";
    public bool imageToMainTexture = true;

    public Renderer rendererObj;

    // just a key to save to playerPrefs
    string mykeySave = "byteArrayToXml";

    void Start()
    {
        
    }
    void Update()
    {
       
    }

    void OnGUI()
    {
        // just a little legend
        GUI.Label(new Rect(10, 10, Screen.width, Screen.height), "Press \"S\" to save and \"L\" to load.");
    }

    // here the function that saves the byte[] array as xml text in playerPrefs.
    void SaveByte(byte[] byteArray, string key)
    {
        List<string> byteArrayToXmlStr = new List<string>();
        // Each byte becomes its own <item> element, so the text is several characters per byte.
        XDocument doc = new XDocument(
        new XElement("root",
        from x in byteArray
                         select new XElement("item", x)));

        // Collapsing whitespace leaves no newlines, so the only newlines are the chunk breaks
        // added below.
        string newStr = AllStringToOneLine(doc.ToString());

        int chunkSize = 200000;
        // Example: 450000 characters gives iter 2, breaks at 200000 and 400000, and three chunks.
        int iter = newStr.Length / chunkSize;
        int insertCount = 0;

        for (int i = 1; i <= iter; i++)
        {
            // Earlier inserts shift the text by one character each, so later breaks land slightly
            // before each exact multiple of chunkSize.
            insertCount = chunkSize * i;
            newStr = newStr.Insert(insertCount, "\n");
        }

        byteArrayToXmlStr = newStr.Split(new[] { "\n" }, System.StringSplitOptions.None).ToList();

        for (int i = 0; i <= byteArrayToXmlStr.ToArray().Length - 1; i++)
        {
            PlayerPrefs.SetString(key + i, byteArrayToXmlStr[i]);
        }
        // The chunk count is stored under key + "size"; LoadBytes reads back exactly that many
        // chunks.
        PlayerPrefs.SetInt(key + "size", byteArrayToXmlStr.ToArray().Length);

        Debug.Log("saved");
    }

    // here the function to read the xml text in playerPrefs and convert it again to a byte array.
    byte[] LoadBytes(string key)
    {
        byte[] newByteArray;
        string fulfill = string.Empty;

        // Missing key gives 0, so fulfill stays empty and nothing is parsed.
        int maxSize = PlayerPrefs.GetInt(key + "size");
        for (int i = 0; i <= maxSize - 1; i++)
        {
            fulfill = fulfill + PlayerPrefs.GetString(key + i);
        }
        if (fulfill == string.Empty)
        {
            return new byte[0];
        }

        XDocument loadedData = XDocument.Parse(fulfill);
        // Each item is read as int, then narrowed to byte.
        int[] loadDeserialized = ((from x in loadedData.Descendants("item") select (int)x)).ToArray();
        newByteArray = (from x in loadDeserialized select (byte)x).ToArray();

        Debug.Log("Loaded");
        return newByteArray;
    }

    private string AllStringToOneLine(string word)
    {
        string rplSpace = " ";
        Regex rgx = new Regex(@"\s+");
        word = rgx.Replace(word, rplSpace);
        Debug_M.Log("AllStringToOneLine " + word);

        return word;
    }
}
