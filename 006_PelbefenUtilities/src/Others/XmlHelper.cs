/*
 * Converts objects to and from XML text with XmlSerializer for the static type T. Serialize
 * returns an empty string for null and wraps any failure in a general Exception that keeps the
 * original as its inner exception. Deserialize catches every failure and returns default(T)
 * instead.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Pelbefen.Utilities.Others;

public static class XmlHelper
{
    public static string Serialize<T>(this T value)
    {
        if (value == null)
            return string.Empty;
        try
        {
            var xmlserializer = new XmlSerializer(typeof(T));
            var stringWriter = new StringWriter();
            using var writer = XmlWriter.Create(stringWriter);
            xmlserializer.Serialize(writer, value);
            return stringWriter.ToString();
        }
        catch (Exception ex)
        {
            throw new Exception("An error occurred", ex);
        }
    }

    public static T Deserialize<T>(string xml, string elementName = null)
    {
        var result = default(T);

        try
        {
            using TextReader reader = new StringReader(xml);
            var serializer = new XmlSerializer(typeof(T));
            try
            {
                result = (T)serializer.Deserialize(reader);
            }
            catch (InvalidOperationException)
            {
            }
        }
        catch (Exception)
        {
        }

        return result;
    }
}
