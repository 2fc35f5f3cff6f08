/*
 * Loads an XSLT stylesheet once and applies it to XML files or loaded documents, returning the
 * output as a string. Both Format methods use the same transform, which the Transform property can
 * replace.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text.RegularExpressions;

namespace IxtaZo
{
    public class Xsl
    {
        public Xsl(string xslFile)
        {
            transform.Load(xslFile);
        }

        public string Format(string xmlFile)
        {
            using (StringWriter Writer = new StringWriter())
            {
                transform.Transform(xmlFile,null,Writer);
                Writer.Close();
                // ToString still returns the written text after Close.
                return Writer.ToString();
            }
        }

        public string Format(XmlDocument doc)
        {
            using (StringWriter Writer = new StringWriter())
            {
                transform.Transform(doc,null,Writer);
                Writer.Close();
                string strhtml = Writer.ToString();
                // Removes a newline, any run of whitespace or '|', and the carriage return that
                // follows, so "a\r\n  \r\nb" becomes "a\r\nb".
                Regex rgx = new Regex("\\n[\\s| ]*\\r");
                return rgx.Replace(strhtml, "");
            }
        }

        public XslCompiledTransform Transform
        {
            get
            {
                return transform;
            }
            set
            {
                transform = value;
            }
        }


        private XslCompiledTransform transform = new XslCompiledTransform();
    }
}
