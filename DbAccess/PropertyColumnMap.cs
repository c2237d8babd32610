/*
 * Pairs a property name of a result type with a column name, read from XML attributes.
 */
using System.Xml.Serialization;

namespace DbAccess
{
    public  class PropertyColumnMap
    {
        [XmlAttribute]
        public string Property { get; set; }
        [XmlAttribute]
        public string Column { get; set; }
        [XmlAttribute]
        public string Description { get; set; }
    }
}
