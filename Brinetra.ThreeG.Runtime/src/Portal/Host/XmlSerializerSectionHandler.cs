using System;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.Portal.Host
{
    /// <summary>
    /// Reads a configuration section such as TechcenterConfigData into the class named by the
    /// section's "type" attribute (Configuration of the host, or of the production-line host),
    /// which the hosts take from ConfigurationManager.GetSection as their IConfiguration.
    /// </summary>
    public class XmlSerializerSectionHandler : IConfigurationSectionHandler
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            Type type = Type.GetType(section.Attributes["type"].Value, true);
            XmlSerializer serializer = new XmlSerializer(type, new XmlRootAttribute(section.Name));
            using (XmlNodeReader reader = new XmlNodeReader(section))
            {
                return serializer.Deserialize(reader);
            }
        }
    }
}
