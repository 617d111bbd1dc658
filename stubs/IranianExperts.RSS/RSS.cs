// Stand-in for the outside IranianExperts.RSS library, which can't be had here: only the members
// that GedReader.BuildRssFeed calls, writing an RSS 2.0 document with System.Xml's XmlWriter.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace IranianExperts.RSS
{
    public class RSSChannel
    {
        public string Title, Link, Description, PubDate, Generator, WebMaster, Copyright;

        public RSSChannel(string title, string link, string description)
        {
            Title = title; Link = link; Description = description;
        }
    }

    public class RSSItem
    {
        public string Title, Link, PubDate, Description;

        public RSSItem(string title, string link)
        {
            Title = title; Link = link;
        }
    }

    public class RSSRoot
    {
        public RSSChannel Channel;
        public Stream Output;
        public List<RSSItem> Items = new List<RSSItem>();

        public RSSRoot(RSSChannel channel, Stream output)
        {
            Channel = channel; Output = output;
        }
    }

    public static class RSSUtilities
    {
        /// <summary>Writes the feed to the root's stream as RSS 2.0 and closes the stream.</summary>
        public static void PublishRSS(RSSRoot root)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, CloseOutput = true };
            using (XmlWriter w = XmlWriter.Create(root.Output, settings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("rss");
                w.WriteAttributeString("version", "2.0");
                w.WriteStartElement("channel");
                RSSChannel c = root.Channel;
                Write(w, "title", c.Title ?? "");
                Write(w, "link", c.Link ?? "");
                Write(w, "description", c.Description ?? "");
                Write(w, "pubDate", c.PubDate);
                Write(w, "generator", c.Generator);
                Write(w, "webMaster", c.WebMaster);
                Write(w, "copyright", c.Copyright);
                foreach (RSSItem item in root.Items)
                {
                    w.WriteStartElement("item");
                    Write(w, "title", item.Title);
                    Write(w, "link", item.Link);
                    Write(w, "description", item.Description);
                    Write(w, "pubDate", item.PubDate);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();
            }
        }

        private static void Write(XmlWriter w, string name, string value)
        {
            if (value != null)
                w.WriteElementString(name, value);
        }
    }
}
