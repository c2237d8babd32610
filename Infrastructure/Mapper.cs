using System.Xml.Serialization;

namespace Infrastructure
{
    /// <summary>
    /// A key and its value, written as attributes of a Mapper element.
    /// </summary>
    public class Mapper<TKey, TValue>
    {
        [XmlAttribute]
        public TKey Key { get; set; }

        [XmlAttribute]
        public TValue Value { get; set; }
    }
}
