using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using WelbeVel.Data.Common;

public static class DataHandler {

    private static IDataFactory dataFactory = new DataFactory();
    private static IWrapper wrapper = new WelbeVel.Data.XML.XMLWrapper();
    private static readonly IModifiable dataModifiable = new DataModifiable(wrapper);

    /// <summary>
    /// Read a datafile.
    /// </summary>
    /// <typeparam name="T">Type of file.</typeparam>
    /// <param name="path">Path to the datafile.</param>
    /// <returns>Returns class reference of type T</returns>
    public static T Read<T>(string path) where T : new() {

        return dataModifiable.Read<T>(path);
    }

    /// <summary>
    /// Read a datafile.
    /// </summary>
    public static object Read(string path, System.Type type) {

        return dataModifiable.Read(path, type);
    }

    /// <summary>
    /// Write to a datafile<br/>
    /// </summary>
    /// <param name="objectToWrite">The class reference that needs to be written.</param>
    /// <param name="path">The path to write to.</param>
    public static void Write<T>(T objectToWrite, string path) where T : new() {

        dataModifiable.Write<T>(path, objectToWrite);
    }

    /// <summary>
    /// Used to read string to load settings
    /// </summary>
    public static object DeserializeObject<T>(string toDeserialize) {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

        StringReader textReader = new StringReader(toDeserialize);
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.ProhibitDtd = true;
        settings.XmlResolver = null;
        XmlReader xmlReader = XmlReader.Create(textReader, settings);
        return xmlSerializer.Deserialize(xmlReader);
    }

    /// <summary>
    /// Used to create string to save settings
    /// </summary>
    public static string SerializeObject<T>(T toSerialize) {

        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

        StringWriter textWriter = new StringWriter();

        xmlSerializer.Serialize(textWriter, toSerialize);

        return textWriter.ToString();
    }
}
