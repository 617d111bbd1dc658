/*
 * Wraps a string so that XML serialization writes it as a CDATA section and reads the element's
 * text back into it.
 */
namespace UGed
{
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public class CDATA : IXmlSerializable
    {
        private string text;

        public CDATA()
        {
        }

        public CDATA(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return text; }
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            text = reader.ReadString();
            // ReadString leaves the reader on the end tag, and this Read steps past it.
            reader.Read();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteCData(text);
        }
    }
}
