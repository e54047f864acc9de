/*
 * A concrete Activity whose topic is set to System at construction. It serializes itself through
 * the base XML helper.
 */
using System;
using System.Xml.Serialization;

namespace DcnSwSmdExample
{
    [XmlRoot(ElementName = "SystemActivity", IsNullable = false)]
    public class SystemActivity : Activity
    {
        public SystemActivity() : base()
        {
            Topic = EnumTopic.System;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the topic is System before the type is set.
        /// </summary>
        public SystemActivity(EnumActivityType activityType)
            : this()
        {
            Type = activityType;
        }

        internal override string GetXmlString()
        {
            return SerializeObject(this);
        }

        /// <summary>
        /// The description is empty, so ToString ends right after "Data: ".
        /// </summary>
        protected override string CreateActivityString()
        {
            return string.Empty;
        }
    }
}
