/*
 * Abstract base for activities that are read from and written to XML, with version, timestamp,
 * topic and type held as XML attributes. Each subclass supplies its own description text through
 * CreateActivityString, and ToString appends that text to a one-line summary.
 */
using System;
using System.Xml.Serialization;

namespace DcnSwSmdExample
{
    [XmlRoot(ElementName = "Activity", IsNullable = false)]
    public abstract class Activity : XmlObject
    {
        abstract protected string CreateActivityString();

        /// <summary>
        /// Defaults to 1 and keeps that value unless deserialization or a caller sets it.
        /// </summary>
        private int _version = 1;
        /// <summary>
        /// Set to local time when the object is built; deserialization replaces it when the XML
        /// carries a TimeStamp attribute.
        /// </summary>
        private DateTime _timeStamp = DateTime.Now;
        private EnumTopic _topic;
        private EnumActivityType _type;

        [XmlAttribute]
        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [XmlAttribute]
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        [XmlAttribute]
        public EnumTopic Topic
        {
            get { return _topic; }
            set { _topic = value; }
        }

        [XmlAttribute]
        public EnumActivityType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The short time format follows the current culture, so a System activity might read
        /// "14:05 : System\X Data: " when its description is empty.
        /// </summary>
        public override string ToString()
        {
            // time : topic\type Data: activity description
            return string.Format("{0} : {1}\\{2} Data: {3}", _timeStamp.ToShortTimeString(), _topic, _type, CreateActivityString());
        }
    }
}
