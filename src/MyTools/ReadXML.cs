/*
 * Loads an XML text file into a string buffer and offers typed reads of element text, either under
 * the document root or under a node chosen with SelectNode. Xml2Buffer reads the file through
 * FileHelper.Load and then selects the root. Each SelectNode call reparses the buffer, so a
 * selection always refers to a fresh document. Every typed read goes through Reads for one value
 * or ReadsAll for all matches, and empty text counts as missing, which falls back to a default or
 * null. Points, sizes and rectangles are comma-separated integers, and fonts are spread over three
 * elements prefixed FONTNAME_, FONTSIZE_ and FONTSTYLE_.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Drawing;

namespace MyTools
{
	/// <summary>
	/// Summary description for ReadXML.
	/// </summary>
	public class ReadXML
	{
		//Deklarieren der erforderlichen Hilfselemente
		private XmlDocument xmlDoc;
		/// <summary>
		/// The root element of the file text held in stringbuffer. Every read goes either against it
		/// or against the node chosen by SelectNode.
		/// </summary>
		private XmlElement xmlRoot;
		/// <summary>
		/// Node chosen by SelectNode. When it is null, reads go against xmlRoot; SelectNode resets
		/// it to null before every lookup.
		/// </summary>
		private XmlNode xmlConfigNode;
		/// <summary>
		/// Empty means nothing is loaded. SelectNode then refuses to parse and returns false.
		/// </summary>
		private string stringbuffer = string.Empty;
        private string xmlfilename = "";
        /// <summary>
        /// Passed to FileHelper.Load, so it must be set before Xml2Buffer is called. The filename
        /// constructor loads at once and therefore always uses this initial value.
        /// </summary>
        public System.Text.Encoding encoding = System.Text.Encoding.Default;

		//---------------------------------------------------------------
		public ReadXML()
		{
		}
        public ReadXML(string filename)
        {
            // The bool result of the load is dropped here, so a caller of this constructor learns
            // of a failure only through reads that return their defaults.
            Xml2Buffer(filename);
        }
        public bool Xml2Buffer(string filename)
        {
            // A missing file returns before any field changes, so a previously loaded buffer and
            // its parsed document stay in use.
            if (!File.Exists(filename)) 
            {
                return false;
            }
            xmlfilename = filename;
            if (!FileHelper.Load(xmlfilename, out stringbuffer, encoding))
            {
                // After a failed load SelectNode returns false, but xmlRoot and xmlConfigNode keep
                // whatever they held, so reads still answer from the last parsed document.
                xmlfilename = "";
                stringbuffer = string.Empty;
                return false;
            }
            // Passing null parses the buffer and points reads at the root; a parse failure makes
            // the whole load return false.
            return SelectNode(null);
        }
		/// <summary>
        /// wählt ausgehend von der Wurzel den Knoten im Datenstring zur Bearbeitung aus
        /// ist nodename == null wird der gesamte Datenstring an Lesefunktionen übergeben
        /// </summary>
        /// <param name="nodename">der zu verwendente Knoten</param>
        /// <returns>true wenn nodename exestiert, sonst false</returns>
		public bool SelectNode(string nodename)
		{
            if (stringbuffer == string.Empty)
            {
                return false;
            }
			try
			{
                // The whole buffer is parsed again on every call, so switching nodes costs a full
                // parse and drops the earlier selection.
                xmlDoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities referenced by
                // the text.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(stringbuffer);
                xmlRoot = xmlDoc.DocumentElement;
                // Cleared before the lookup, so a failed selection leaves reads on the root even
                // though the method returns false.
                xmlConfigNode = null;
                if (nodename != null)
                {
                    // nodename is an XPath relative to the root element, so "Window" matches a
                    // direct child named Window. Only the first match is kept.
                    xmlConfigNode = xmlRoot.SelectSingleNode(nodename);
                    return xmlConfigNode != null;
                }
                return true;
			}
			catch (System.Exception sex)
			{
                // Parse errors and invalid XPath expressions are swallowed and reported only as
                // false.
                string mess = sex.Message;
			}
            return false;
		}
		private string Reads(string element)
		{
			// The same empty result comes back when nothing matches, when the match has no text,
			// and when the lookup throws, so callers cannot tell these cases apart.
			string sRead = string.Empty;
			try
			{
				XmlNode nd;
				// element is an XPath evaluated against the selected node, or against the root
				// when none is selected. Only the first match counts, and InnerText joins the text
				// of all its descendants.
				if (xmlConfigNode == null) 
				{
                    if (xmlRoot != null)
                    {
                        if ((nd = xmlRoot.SelectSingleNode(element)) != null)
                        {
                            sRead = nd.InnerText;
                        }
                    }
				} 
				else if ( xmlConfigNode != null )
				{
					if ( ( nd = xmlConfigNode.SelectSingleNode(element) ) != null )
					{
                        sRead = nd.InnerText;
					}
				}
			}
			catch (System.Exception ex)
            {
                string mess = ex.Message;
			}
           return sRead;
		}
        /// <summary>
        /// Collects InnerText of every match in document order. It returns an empty array when
        /// nothing matches, and null when the lookup throws, for example on an invalid XPath or
        /// when no document was ever parsed, because xmlRoot is then null.
        /// </summary>
        private string[] ReadsAll(string element)
        {
            ArrayList ar = new ArrayList();
            try
            {
                XmlNodeList nodes;
                if (xmlConfigNode == null) 
                {
                    nodes = xmlRoot.SelectNodes(element);
                }
                else
                {
                    nodes = xmlConfigNode.SelectNodes(element);
                }
                if (nodes.Count > 0)
                {
                    foreach (XmlNode nd in nodes) 
                    {
                        ar.Add(nd.InnerText);
                    }
                }
            }
            catch (System.Exception ex)
            {
                string mess = ex.Message;
                return null;
            }
            string[] sarr = (string[])ar.ToArray(typeof(string));
            return sarr;
        }
        public Size ReadSize(string element, Size ersatz)
        {
            Size sz = ersatz;
            // ReadString yields null for missing or empty text, which keeps ersatz. Present text
            // must look like "640,480", which gives Size(640, 480); fewer than two parts or
            // non-numeric parts throw to the caller.
            string s = ReadString(element);
            if (s != null)
            {
                string[] sp = s.Split(',');
                sz = new Size(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]));
            }
            return sz;
        }
        public Size ReadSize(string element)
        {
            Size sz = new Size(0,0);
            string s = ReadString(element);
            if (s != null)
            {
                string[] sp = s.Split(',');
                sz = new Size(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]));
            }
            return sz;
        }
        public Size[] ReadSizes(string element)
        {
            string[] ssz = ReadsAll(element);
            if (ssz == null || ssz.Length == 0)
            {
                return null;
            }
            // One Size per matching element, in document order. A malformed entry throws instead
            // of being skipped.
            Size[] szs = new Size[ssz.Length];
            for (int i = 0; i < ssz.Length; i++)
            {
                string[] sp = ssz[i].Split(',');
                szs[i] = new Size(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]));
            }
            return szs;
        }
        public Color ReadColor(string element)
        {
            // The text is the signed ARGB integer written by WriteXML.Write(Color). A missing
            // element gives 0, which FromArgb turns into fully transparent black.
            int iColor = ReadInt(element, 0);
            Color col = System.Drawing.Color.FromArgb(iColor);
            return col;
        }
        public Point ReadPoint(string element)
        {
            // Text "10,-5" gives Point(10, -5); missing text leaves the origin.
            Point pt = new Point(0,0);
            string s = ReadString(element);
            if (s != null)
            {
                string[] sp = s.Split(',');
                pt = new Point(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]));
            }
            return pt;
        }
        public Point ReadPoint(string element, Point ersatz)
        {
            Point pt = ersatz;
            string s = ReadString(element);
            if (s != null)
            {
                string[] sp = s.Split(',');
                pt = new Point(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]));
            }
            return pt;
        }
        public Point[] ReadPoints(string element)
        {
            string[] spt = ReadsAll(element);
            if (spt == null || spt.Length == 0)
            {
                return null;
            }
            Point[] pts = new Point[spt.Length];
            for (int i = 0; i < spt.Length; i++)
            {
                string[] sp = spt[i].Split(',');
                pts[i] = new Point(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]));
            }
            return pts;
        }
        public Rectangle ReadRectangle(string element)
        {
            Rectangle r = new Rectangle(0,0,0,0);
            // Four values in the order x, y, width, height, matching WriteXML.Write(Rectangle).
            // For example, "0,0,800,600" gives a rectangle at the origin that is 800 wide and 600
            // high.
            string s = ReadString(element);
            if (s != null)
            {
                string[] sp = s.Split(',');
                r = new Rectangle(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]),
                                  Convert.ToInt32(sp[2]), Convert.ToInt32(sp[3]));
            }
            return r;
        }
        public Rectangle ReadRectangle(string element, Rectangle r)
        {
            Rectangle rect = r;
            string s = ReadString(element);
            if (s != null)
            {
                string[] sp = s.Split(',');
                rect = new Rectangle(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]),
                                  Convert.ToInt32(sp[2]), Convert.ToInt32(sp[3]));
            }
            return rect;
        }
        public Rectangle[] ReadRectangles(string element)
        {
            string[] sr = ReadsAll(element);
            if (sr == null || sr.Length == 0)
            {
                return null;
            }
            Rectangle[] rs = new Rectangle[sr.Length];
            for (int i = 0; i < sr.Length; i++)
            {
                string[] sp = sr[i].Split(',');
                rs[i] = new Rectangle(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]),
                    Convert.ToInt32(sp[2]), Convert.ToInt32(sp[3]));
            }
            return rs;
        }
        public string ReadString(string element, string ersatz)
		{
			string s = Reads(element);
            // Because Reads returns empty for absent and empty elements alike, an element stored
            // with empty text also yields ersatz.
            if (s == string.Empty)
            {
                return ersatz;
            }
            return s;
		}
		public int ReadInt(string element, int ersatz)
		{
            string s = Reads(element);
            if (s == string.Empty)
            {
                return ersatz;
            }
            // Non-numeric or out-of-range text throws here; unlike ReadFloat, the exception
            // reaches the caller.
            return Convert.ToInt32(s);
		}
        public long ReadLong(string element, long ersatz)
        {
            string s = Reads(element);
            if (s == string.Empty)
            {
                return ersatz;
            }
            return Convert.ToInt64(s);
        }
        public bool ReadBool(string element, bool ersatz)
        {
            string s = Reads(element);
            if (s == string.Empty)
            {
                return ersatz;
            }
            // Convert.ToBoolean accepts only True or False, in any case, which is what
            // bool.ToString writes; any other text throws.
            return Convert.ToBoolean(s);
        }
        public float ReadFloat(string element, float ersatz)
        {
            string s = Reads(element);
            if (s == string.Empty)
            {
                return ersatz;
            }
            float f = 0;
            try
            {
                // Parsed with the current culture, which is also how WriteXML formats floats.
                // Unparsable text becomes 0, not ersatz.
                f = (float)Convert.ToDouble(s);
            }
            catch 
            {
                f = 0;
            }
            return f;
        }
        public string ReadString(string element)
		{
			string s = Reads(element);
            if (s == string.Empty)
            {
                // Null, not an empty string, marks a missing value; the Size, Point and Rectangle
                // readers test for it to choose their fallback.
                return null;
            }
            return s;
		}
        public string[] ReadStrings(string element, string[] ersatz)
        {
            string[] s = ReadsAll(element);
            if (s == null || s.Length == 0)
            {
                // Both an empty result and a failed lookup give ersatz.
                return ersatz;
            }
            return s;
        }
        public bool[] ReadBools(string element, bool[] ersatz)
        {
            string[] s = ReadsAll(element);
            if (s == null || s.Length == 0)
            {
                return ersatz;
            }
            bool[] bools = new bool[s.Length];
            for (int i=0; i < s.Length; i++)
            {
                bools[i] = Convert.ToBoolean(s[i]);
            }
            return bools;
        }
        public int[] ReadInts(string element, int[] ersatz)
        {
            string[] s = ReadsAll(element);
            if (s == null || s.Length == 0)
            {
                return ersatz;
            }
            int[] ints = new int[s.Length];
            for (int i=0; i < s.Length; i++)
            {
                ints[i] = Convert.ToInt32(s[i]);
            }
            return ints;
        }
        public Font ReadFont(string element)
        {
            // Each part falls back on its own: name Arial, size 10 points, and regular style.
            string fn = ReadString("FONTNAME_" + element, "Arial");
            int size = ReadInt("FONTSIZE_" + element, 10);
            // The fallback is a blank rather than null so that ToLower always has a string to work
            // on.
            string style = ReadString("FONTSTYLE_" + element, " ").ToLower();
            FontStyle fs = FontStyle.Regular;
            // Matching is by substring, so "Bold, Italic" as written by FontStyle.ToString sets
            // both flags. Regular is zero, so OR-ing it changes nothing.
            if (style.IndexOf("bold", 0) != -1) fs |= FontStyle.Bold;
            if (style.IndexOf("italic", 0) != -1) fs |= FontStyle.Italic;
            if (style.IndexOf("regular", 0) != -1) fs |= FontStyle.Regular;
            if (style.IndexOf("strikeout", 0) != -1) fs |= FontStyle.Strikeout;
            if (style.IndexOf("underline", 0) != -1) fs |= FontStyle.Underline;
            Font f = new Font(fn,size,fs);
            return f;
        }
        public long[] ReadLongs(string element, long[] ersatz)
        {
            string[] sarr = ReadsAll(element);
            if (sarr == null || sarr.Length == 0)
            {
                return ersatz;
            }
            long[] ls = new Int64[sarr.Length];
            for (int i=0; i < sarr.Length; i++)
            {
                ls[i] = Convert.ToInt64(sarr[i]);
            }
            return ls;
        }
        public float[] ReadFloats(string element, float[] ersatz)
        {
            string[] sarr = ReadsAll(element);
            if (sarr == null || sarr.Length == 0)
            {
                return ersatz;
            }
            float[] ar = new float[sarr.Length];
            for (int i=0; i < sarr.Length; i++)
            {
                // A bad entry becomes 0 while the remaining entries still parse.
                ar[i] = 0;
                try
                {
                    ar[i] = (float)Convert.ToDouble(sarr[i]);
                }
                catch
                {
                    ar[i] = 0;
                }
            }
            return ar;
        }
        public String[] ReadStrings(string element)
        {
            string[] s = ReadsAll(element);
            if (s == null || s.Length == 0)
            {
                // Null rather than an empty array signals that nothing matched.
                return null;
            }
            return s;
        }
        public int[] ReadInts(string element)
        {
            string[] s = ReadsAll(element);
            if (s == null || s.Length == 0)
            {
                return null;
            }
            int[] ints = new int[s.Length];
            for (int i=0; i < s.Length; i++)
            {
                ints[i] = Convert.ToInt32(s[i]);
            }
            return ints;
        }
        public long[] ReadLongs(string element)
        {
            string[] sarr = ReadsAll(element);
            if (sarr == null || sarr.Length == 0)
            {
                return null;
            }
            long[] ls = new Int64[sarr.Length];
            for (int i=0; i < sarr.Length; i++)
            {
                ls[i] = Convert.ToInt64(sarr[i]);
            }
            return ls;
        }
        public float[] ReadFloats(string element)
        {
            string[] sarr = ReadsAll(element);
            if (sarr == null || sarr.Length == 0)
            {
                return null;
            }
            float[] ar = new float[sarr.Length];
            for (int i=0; i < sarr.Length; i++)
            {
                // As in the overload with ersatz, an entry that fails to parse is stored as 0 and
                // the loop continues.
                ar[i] = 0;
                try
                {
                    ar[i] = (float)Convert.ToDouble(sarr[i]);
                }
                catch
                {
                    ar[i] = 0f;
                }
            }
            return ar;
        }

	}
}
