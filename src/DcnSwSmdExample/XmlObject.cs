using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace DcnSwSmdExample
{
    /// <summary>
    /// Base for objects that render themselves as XML. SystemActivity implements GetXmlString by
    /// passing itself to SerializeObject.
    /// </summary>
    public abstract class XmlObject
    {
        /// <summary>
        /// Return a string containing the object in XML format
        /// </summary>
        /// <returns>
        /// On success a string containing the object in XML format. If an exception occurs null is returned.
        /// </returns>
        internal abstract string GetXmlString();

        /// <summary>
        /// Converts a byte[] containing utf8 encoded characters to a string
        /// </summary>
        /// <param name="characters">Byte[] containing the utf8 encoded characters that have to be converted to a string</param>
        /// <returns>String containing the utf8 encoded characters</returns>
        private string UTF8ByteArrayToString(Byte[] characters) {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Serializes an object of type T to a string (in XmlFormat)
        /// </summary>
        /// <typeparam name="T">Type of the object that has to be serialized</typeparam>
        /// <param name="pObject">Actual object that has to be serialized to a string</param>
        /// <returns>String representing the object in XmlFormat</returns>
        protected string SerializeObject<T>(T pObject)
        {
            // Any failure returns null instead of throwing, so callers must check the result for
            // null.
            try
            {
                string xmlizedString = null;

                MemoryStream memoryStream = new MemoryStream();
                // The serializer is built for T, not for the runtime type, so passing a derived
                // object typed as its base fails and yields null.
                XmlSerializer xs = new XmlSerializer(typeof(T));
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, new UTF8Encoding(false));
                xs.Serialize(xmlTextWriter, pObject);
                memoryStream.Dispose();
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                xmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
                return xmlizedString;
            }
            catch (Exception)
            {
                return (null);
            }
        }
    }
}
