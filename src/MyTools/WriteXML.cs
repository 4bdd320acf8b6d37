/*
 * Buffers entries in memory and writes them as one XML file on Close, under a root element named
 * Datas. There are also static helpers that rewrite an existing file to drop or append entries.
 * Each instance Write overload turns its value into text and ends in the three-argument Write,
 * which queues a Data record. BeginElement and EndElement queue records that open and close nested
 * elements, and Close replays the queue in order. Arrays become repeated elements of one name.
 * RemoveAllOf and AddElement read the file into a flat list of name and text pairs and write it
 * back, so nesting and comments in the file are not kept.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;

namespace MyTools
{
	/// <summary>
	/// Summary description for WriteXML.
	/// </summary>
	public class WriteXML
	{
		/// <summary>
		/// One queued record. Close checks startelement first, then endelement, and otherwise
		/// treats the record as a comment, a value element or both.
		/// </summary>
		private struct Data
		{
			public string element;
			public string inhalt;
			public string comment;
            public string startelement;
            public string endelement;
		}
        /// <summary>
        /// Name and text of one element as collected by RemoveAllOf and AddElement.
        /// </summary>
        public struct Eintrag
        {
            public string element;
            public string tvalue;
        }
		/// <summary>
		/// Target of Close. The parameterless constructor leaves it empty, so Close cannot create a
		/// writer for queued data and returns false.
		/// </summary>
		private string xmlfilename;
		private List<Data> elemente;
        /// <summary>
        /// Used only by Close; the static helpers take their encoding from the file they read.
        /// </summary>
        public System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("ISO-8859-1");

        public WriteXML(string filename)
		{
			xmlfilename = filename;
			elemente = new List<Data>();
		}
        public WriteXML()
        {
            xmlfilename = "";
            elemente = new List<Data>();
        }
        public void Write(string element, Font font)
        {
            // Mirrors ReadXML.ReadFont's three prefixed elements. The size is truncated to whole
            // points, so 10.5 is stored as 10.
            Write("FONTNAME_" + element, font.Name);
            Write("FONTSIZE_" + element, (int)font.Size);
            Write("FONTSTYLE_" + element, font.Style.ToString());
        }
        public void Write(string element, Size s)
        {
            // Stored as "width,height", which ReadXML.ReadSize splits on the comma.
            string sz = s.Width.ToString() + "," + s.Height.ToString();
            Write(element, sz);
        }
        public void Write(string element, Point p)
        {
            string sp = p.X.ToString() + "," + p.Y.ToString();
            Write(element, sp);
        }
        public void Write(string element, Color c)
        {
            // Stored as the signed ARGB integer, so opaque colours come out negative; for example,
            // opaque white is -1.
            Write(element, c.ToArgb());
        }
        public void Write(string element, Rectangle r)
        {
            // Order x, y, width, height, the order ReadXML.ReadRectangle expects.
            string sr = r.X.ToString() + "," + r.Y.ToString() + "," +
                        r.Width.ToString() + "," + r.Height.ToString();
            Write(element, sr);
        }
		public void Write(string element, string[] inhalt)
		{
            if (inhalt == null)
            {
                return;
            }
            // Each item becomes its own element with the same name, which ReadXML's array readers
            // return in order. Null items are dropped by the string overload.
            foreach (string s in inhalt)
            {
                Write(element, s);
            }
		}
        public void Write(string element, string inhalt)
        {
            if (inhalt == null)
            {
                return;
            }
            Write(element, inhalt, "");
        }
        /// <summary>
        /// schreibt einen Eintrag in die Datei
        /// wenn inhalt == null dann wird der Eintrag nicht geschrieben
        /// </summary>
		public void Write(string element, string inhalt, string comment)
		{
            if (inhalt == null)
            {
                return;
            }
			// Only queued here; nothing reaches disk until Close. An empty inhalt is queued, but
			// Close writes no element for it.
			Data dat = new Data();
            dat.startelement = "";
            dat.endelement = "";
			dat.element = element;
			dat.inhalt = inhalt;
			dat.comment = comment;
			elemente.Add(dat);
		}
        /// <summary>
        /// erzeugt einen neuen Unterbaum in der XML-Datei beginnend mit startelement
        /// </summary>
        /// <param name="startelement">ein xml-tag wie zB. "<Node>"</param>
        public void BeginElement(string startelement)
        {
            Data dat = new Data();
            // Passed to the writer as the element name when Close replays the queue.
            dat.startelement = startelement;
            dat.endelement = "";
            elemente.Add(dat);
        }
        /// <summary>
        /// schließt den letzten geöffneten Unterbaum wieder
        /// </summary>
        public void EndElement()
        {
            Data dat = new Data();
            dat.startelement = "";
            // Any non-empty text would do, because Close only tests that endelement is not empty.
            // Calls should pair with BeginElement, since Close writes one end tag for each of
            // these records.
            dat.endelement = "end";
            elemente.Add(dat);
        }
        public void Comment(string comment)
        {
            // Empty element name and content make Close write only the comment.
            Write("", "", comment);
        }
		public void Write(string element, bool inhalt)
		{
            Write(element, inhalt.ToString(), "");
		}
        public void Write(string element, bool[] inhalt)
        {
            if (inhalt == null)
            {
                return;
            }
            foreach (bool i in inhalt)
            {
                Write(element, i.ToString());
            }
        }
        public void Write(string element, int[] inhalt)
        {
            if (inhalt == null)
            {
                return;
            }
            foreach (int i in inhalt)
            {
                Write(element, i.ToString());
            }
        }
		public void Write(string element, int inhalt)
		{
            Write(element, inhalt.ToString(), "");
		}
        public void Write(string element, long[] inhalt)
        {
            if (inhalt == null)
            {
                return;
            }
            foreach (long i in inhalt)
            {
                Write(element, i.ToString());
            }
        }
        public void Write(string element, float[] inhalt)
        {
            if (inhalt == null)
            {
                return;
            }
            foreach (float i in inhalt)
            {
                Write(element, i.ToString());
            }
        }
        public void Write(string element, long inhalt)
		{
            Write(element, inhalt.ToString(), "");
		}
		public void Write(string element, int inhalt, string comment)
		{
            Write(element, inhalt.ToString(), comment);
		}
        public void Write(string element, double inhalt)
        {
            // Narrowed to float before formatting, so digits beyond float precision are lost.
            float val = (float)inhalt;
            Write(element, val.ToString());
        }
		public void Write(string element, float inhalt)
		{
			// Formatted with the current culture, which ReadXML.ReadFloat also uses to parse.
			Write(element, inhalt.ToString(), "");
		}
		public void Write(string element, float inhalt, string comment)
		{
			Write(element, inhalt.ToString(), comment);
		}
        /// <summary>
        /// Writes the whole buffer as a new file under a root named Datas, preceded by a comment
        /// holding the date, time and file name. An empty buffer leaves the file untouched. The
        /// buffer is not cleared, so a second Close writes everything again. Returns false when the
        /// file could not be written.
        /// </summary>
        public bool Close()
        {
            if (elemente.Count == 0)
            {
                return true;
            }
            XmlTextWriter xmlout = null;
            try
            {
                // Creates or overwrites the file immediately, so a failure later in the loop
                // leaves a partly written file.
                xmlout = new XmlTextWriter(xmlfilename, encoding);
                xmlout.Formatting = System.Xml.Formatting.Indented;
                xmlout.WriteStartDocument();
                string dat = DateTime.Now.ToLongDateString() + "  " +
                    DateTime.Now.ToLongTimeString() + "  " +
                    Path.GetFileName(xmlfilename) + "  ";
                xmlout.WriteComment(dat);
                xmlout.WriteStartElement("Datas");
                for (int i = 0; i < elemente.Count; i++)
                {
                    Data dat2 = elemente[i];            
                    if (dat2.startelement != "") 
                    {
                        xmlout.WriteStartElement(dat2.startelement);
                    }
                    else if (dat2.endelement != "")
                    {
                        xmlout.WriteEndElement();
                    }
                    else
                    {
                        // A value record may carry a comment and an element. The comment goes
                        // first, and the element is written only when both name and text are
                        // non-empty, so empty strings queued through Write are dropped here.
                        if (dat2.comment != "")
                        {
                            xmlout.WriteComment(dat2.comment);
                        }
                        if (dat2.element != "" && dat2.inhalt != "")
                        {
                            xmlout.WriteElementString(dat2.element, dat2.inhalt);
                        }
                    }
                }
                // Closes the innermost open element, which is Datas only when every BeginElement
                // was matched; WriteEndDocument then closes whatever is still open.
                xmlout.WriteEndElement();
                xmlout.WriteEndDocument();
                xmlout.Flush();
                xmlout.Close();
            }
            catch (System.Exception ex)
            {
                // The writer is closed so the file is not left open; the result tells the caller.
                string m = ex.Message;
                if (xmlout != null)
                {
                    try { xmlout.Close(); } catch { }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// löscht alle Einträge des angegebenen Namens aus der Datei
        /// </summary>
        /// <param name="xmlfilename">vollständiger Dateiname</param>
        /// <param name="element">Name des Eintrags</param>
        /// <returns>false, wenn die Datei nicht gelesen oder geschrieben werden konnte</returns>
        public static bool RemoveAllOf(string xmlfilename, string element)
        {
            // Replaced inside the loop by the encoding the reader reports.
            Encoding encod = Encoding.GetEncoding("ISO-8859-1");
            List<Eintrag> elemente = new List<Eintrag>();
            XmlTextReader xmlin = null;
            try
            {
                xmlin = new XmlTextReader(xmlfilename);
                xmlin.XmlResolver = null;
                bool next = false;
                // next means the last Read already landed on an element start, so that node is
                // handled without reading again. Without it, an element that directly follows
                // another start tag would be skipped.
                while (next || xmlin.Read())
                {
                    next = false;
                    // The rewrite uses the same encoding the file was read with; the reader knows it
                    // only once it has read.
                    encod = xmlin.Encoding;
                    // Drops every element with the given name and the root itself; every other
                    // element, at any depth, becomes an entry.
                    if (xmlin.NodeType == XmlNodeType.Element && xmlin.Name != element && xmlin.Name != "Datas")
                    {
                        Eintrag e = new Eintrag();
                        e.element = xmlin.Name;
                        // Assumes each element holds its text directly, because the value of the
                        // node after the start tag is taken. Nested subtrees come back as flat
                        // entries under Datas: an element found there instead of text is taken in
                        // the next round.
                        xmlin.Read();
                        e.tvalue = xmlin.Value;
                        // For <A><B>x</B></A> with no whitespace between the tags, A gets empty
                        // text, because an element node has no value, and is then not written
                        // back, while B keeps x.
                        next = xmlin.NodeType == XmlNodeType.Element;
                        elemente.Add(e);
                    }
                }
                xmlin.Close();
            }
            catch
            {
                // A read failure returns before any writer exists, so the file is left as it was.
                if (xmlin != null) xmlin.Close();
                return false;
            }
            XmlTextWriter xmlout = null;
            try
            {
                // Opening the writer truncates the file that was just read, so all content must
                // already be held in elemente.
                xmlout = new XmlTextWriter(xmlfilename, encod);
                xmlout.Formatting = System.Xml.Formatting.Indented;
                xmlout.WriteStartDocument();
                string dat = "  " + DateTime.Now.ToLongDateString() + "  " +
                    DateTime.Now.ToLongTimeString() + "  " +
                    Path.GetFileName(xmlfilename) + "  ";
                xmlout.WriteComment(dat);
                xmlout.WriteStartElement("Datas");
                for (int i = 0; i < elemente.Count; i++)
                {
                    Eintrag dat2 = elemente[i];
                    // Entries with empty text are not written back.
                    if (dat2.element != "" && dat2.tvalue != "")
                    {
                        xmlout.WriteElementString(dat2.element, dat2.tvalue);
                    }
                }
                xmlout.WriteEndElement();
                xmlout.WriteEndDocument();
                xmlout.Flush();
                xmlout.Close();
            }
            catch (Exception ex)
            {
                string m = ex.Message;
                if (xmlout != null)
                {
                    try { xmlout.Close(); } catch { }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// fügt einen Eintrag am Ende der Datei hinzu
        /// </summary>
        /// <param name="xmlfilename">vollständiger Dateiname</param>
        /// <param name="element">Bezeichnung des Eintrags</param>
        /// <param name="tvalue">Inhalt</param>
        /// <returns>false, wenn die Datei nicht gelesen oder geschrieben werden konnte</returns>
        public static bool AddElement(string xmlfilename, string element, string tvalue)
        {
            Encoding encod = Encoding.GetEncoding("ISO-8859-1");
            List<Eintrag> elemente = new List<Eintrag>();
            XmlTextReader xmlin = null;
            try
            {
                xmlin = new XmlTextReader(xmlfilename);
                xmlin.XmlResolver = null;
                bool next = false;
                while (next || xmlin.Read())
                {
                    next = false;
                    encod = xmlin.Encoding;
                    // Unlike RemoveAllOf, every element except the root is kept.
                    if (xmlin.NodeType == XmlNodeType.Element && xmlin.Name != "Datas")
                    {
                        Eintrag e = new Eintrag();
                        e.element = xmlin.Name;
                        xmlin.Read();
                        e.tvalue = xmlin.Value;
                        next = xmlin.NodeType == XmlNodeType.Element;
                        elemente.Add(e);
                    }
                }
                xmlin.Close();
            }
            catch
            {
                if (xmlin != null) xmlin.Close();
                return false;
            }
            // The new entry goes after all existing ones. When tvalue is empty, it is not written,
            // but the file is still rewritten with the rest.
            Eintrag e2 = new Eintrag();
            e2.element = element;
            e2.tvalue = tvalue;
            elemente.Add(e2);
            XmlTextWriter xmlout = null;
            try
            {
                // Written in the encoding reported by the reader, so the file keeps the encoding
                // it was read with.
                xmlout = new XmlTextWriter(xmlfilename, encod);
                xmlout.Formatting = System.Xml.Formatting.Indented;
                xmlout.WriteStartDocument();
                string dat = "  " + DateTime.Now.ToLongDateString() + "  " + DateTime.Now.ToLongTimeString()
                    + "  " + Path.GetFileName(xmlfilename) + "  ";
                xmlout.WriteComment(dat);
                xmlout.WriteStartElement("Datas");
                for (int i = 0; i < elemente.Count; i++)
                {
                    Eintrag dat2 = elemente[i];
                    if (dat2.element != "" && dat2.tvalue != "")
                    {
                        xmlout.WriteElementString(dat2.element, dat2.tvalue);
                    }
                }
                xmlout.WriteEndElement();
                xmlout.WriteEndDocument();
                xmlout.Flush();
                xmlout.Close();
            }
            catch
            {
                if (xmlout != null)
                {
                    try { xmlout.Close(); } catch { }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// fügt einen XML-Eintrag am Ende hinzu
        /// </summary>
        /// <param name="xmlfilename">vollständiger Dateiname</param>
        /// <param name="element">Bezeichnung</param>
        /// <param name="wert">Wert</param>
        public static bool AddElement(string xmlfilename, string element, int wert)
        {
            return AddElement(xmlfilename, element, wert.ToString());
        }
        /// <summary>
        /// The file is read and rewritten once per item. A null array throws, unlike the Write
        /// overloads. Returns false when any item was not added.
        /// </summary>
        public static bool AddElement(string xmlfilename, string element, int[] wert)
        {
            bool ok = true;
            foreach (int w in wert)
            {
                ok &= AddElement(xmlfilename, element, w.ToString());
            }
            return ok;
        }
        public static bool AddElement(string xmlfilename, string element, long wert)
        {
            return AddElement(xmlfilename, element, wert.ToString());
        }
        public static bool AddElement(string xmlfilename, string element, long[] wert)
        {
            bool ok = true;
            // As with the int[] overload, the loop continues after a failed item, so the file may
            // end up holding only some of the values.
            foreach (long w in wert)
            {
                ok &= AddElement(xmlfilename, element, w.ToString());
            }
            return ok;
        }
        public static bool AddElement(string xmlfilename, string element, float wert)
        {
            return AddElement(xmlfilename, element, wert.ToString());
        }
        /// <summary>
        /// float.ToString uses the current culture, as ReadXML.ReadFloats expects when parsing.
        /// </summary>
        public static bool AddElement(string xmlfilename, string element, float[] wert)
        {
            bool ok = true;
            foreach (float w in wert)
            {
                ok &= AddElement(xmlfilename, element, w.ToString());
            }
            return ok;
        }
        public static bool AddElement(string xmlfilename, string element, double wert)
        {
            // double.ToString keeps double text here, whereas the instance Write(double) narrows
            // to float first.
            return AddElement(xmlfilename, element, wert.ToString());
        }
        public static bool AddElement(string xmlfilename, string element, double[] wert)
        {
            bool ok = true;
            foreach (double w in wert)
            {
                ok &= AddElement(xmlfilename, element, w.ToString());
            }
            return ok;
        }
        public static bool AddElement(string xmlfilename, string element, string[] wert)
        {
            bool ok = true;
            foreach (string w in wert)
            {
                // Each string goes unchanged to the string overload, which reads and rewrites the
                // whole file for it.
                ok &= AddElement(xmlfilename, element, w);
            }
            return ok;
        }
	}
}
