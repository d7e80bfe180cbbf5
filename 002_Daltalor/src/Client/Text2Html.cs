/*
 * Converts chat message text to and from HTML. It wraps http, www, ftp and "ftp." addresses in
 * anchors, and swaps emoticon shortcut text with "img_" markers and image tags. It also rewrites
 * emoticon shortcuts between the Daltalor set and the Yahoo, MSN and AOL sets. Two static maps
 * keyed by account type hold the rewrite pairs. The first constructor call fills these maps from
 * the fixed tables, and UpdateEmoticons then applies the pairs for one account type in list order.
 * The emoticon methods take a DataView whose rows supply "id" (shortcut text), "Code" and "Name"
 * columns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Daltalor.Client
{
	internal class Text2Html
	{
		/// <summary>
		/// One rewrite pair: src is replaced by dest. When bothWays is false, InitSingleConversion
		/// registers only this direction and no reverse pair.
		/// </summary>
		private class EmoticonConvert
		{
			public string src = "";
			public string dest = "";
			public bool bothWays = true;

			public EmoticonConvert(string s, string d)
			{
				src = s;
				dest = d;
			}

			public EmoticonConvert(string s, string d, bool b)
			{
				src = s;
				dest = d;
				bothWays = b;
			}
		}

		/// <summary>
		/// An empty dest means the shortcut is kept unchanged. Entry order becomes replacement
		/// order, so "&gt;:d&lt;" is listed before ":d" so that it is rewritten whole.
		/// </summary>
		private static EmoticonConvert[] DaltalorToYahoo = new EmoticonConvert[]
		{
			new EmoticonConvert(">:d<", ""),
			new EmoticonConvert(":d", ""),
			new EmoticonConvert(":o)", ""),
			new EmoticonConvert(":x", ""),
			new EmoticonConvert(":\">", ""),
			new EmoticonConvert(":(", "", false),
			new EmoticonConvert(":((", ""),
			new EmoticonConvert(":)", ""),
			new EmoticonConvert(":-O", ""),
			new EmoticonConvert(":-$", ""),
			new EmoticonConvert(":-*", ":*"),
			new EmoticonConvert(";)", ""),
			new EmoticonConvert(">:p", ":p", false),
			new EmoticonConvert(":))", ""),
			new EmoticonConvert("b-)", "")
		};

		private static EmoticonConvert[] DaltalorToMsn = new EmoticonConvert[]
		{
			new EmoticonConvert(">:d<", "({)"),
			new EmoticonConvert(":d", ""),
			new EmoticonConvert(":o)", "<:o)"),
			new EmoticonConvert(":x", "(L)"),
			new EmoticonConvert(":\">", ":$"),
			new EmoticonConvert(":(", "", false),
			new EmoticonConvert(":((", ":'("),
			new EmoticonConvert(":)", ""),
			new EmoticonConvert(":-O", ""),
			new EmoticonConvert(":-$", ":-#"),
			new EmoticonConvert(":-*", "(K)"),
			new EmoticonConvert(";)", ""),
			new EmoticonConvert(">:p", ":p"),
			new EmoticonConvert(":))", ":)", false),			
			new EmoticonConvert("b-)", "(H)")
		};

		private static EmoticonConvert[] DaltalorToAol = new EmoticonConvert[]
		{
			new EmoticonConvert(">:d<", ""),
			new EmoticonConvert(":d", ":-D"),						
			new EmoticonConvert(":o)", "=-O"),
			new EmoticonConvert(":x", ":-*", false),
			new EmoticonConvert(":\">", ":-["),
			new EmoticonConvert(":(", ""),
			new EmoticonConvert(":((", ":(", false),
			new EmoticonConvert(":)", ""),
			new EmoticonConvert(":-O", "=-O"),
			new EmoticonConvert(":-$", ":-X"),
			new EmoticonConvert(":-*", ""),
			new EmoticonConvert(";)", ""),
			new EmoticonConvert(">:p", ":-P"),
			new EmoticonConvert(":))", ":)", false),			
			new EmoticonConvert("b-)", "8-)")
		};

		/// <summary>
		/// Only incoming pairs that are not already produced by reversing the Daltalor-to-Yahoo
		/// table; all three are one-way.
		/// </summary>
		private static EmoticonConvert[] YahooToDaltalor = new EmoticonConvert[]
		{
			new EmoticonConvert(":*", ":-*", false),
			new EmoticonConvert(":p", ">:p", false),
			new EmoticonConvert(":-p", ">:p", false)
		};

		/// <summary>
		/// Empty, so MSN and AOL incoming text relies only on reversed two-way entries.
		/// </summary>
		private static EmoticonConvert[] MsnToDaltalor = new EmoticonConvert[0];

		private static EmoticonConvert[] AolToDaltalor = new EmoticonConvert[0];

		/// <summary>
		/// Lists of rewrite pairs for each account type, filled once by InitConversions and shared
		/// by all instances.
		/// </summary>
		private static SortedList<ZenvaBex.AccountType, List<EmoticonConvert>> toDaltalor = new SortedList<ZenvaBex.AccountType, List<EmoticonConvert>>();
		private static SortedList<ZenvaBex.AccountType, List<EmoticonConvert>> fromDaltalor = new SortedList<ZenvaBex.AccountType, List<EmoticonConvert>>();
		private string source;
		/// <summary>
		/// Set by the first constructor call so later instances do not add duplicate pairs to the
		/// shared lists.
		/// </summary>
		private static bool alreadyInited = false;

		internal Text2Html()
		{
			InitConversions();
		}

		/// <summary>
		/// Change2LinksHttp
		/// </summary>
		/// <param name="source">Source</param>
		/// <returns>string</returns>
		private string Change2LinksHttp(string source)
		{
			string regular = @"((http|https)://|www.)+\S+\b";
			Regex re = new Regex(regular, RegexOptions.IgnoreCase);
			string link;
			int iTmp;
			string s, m;
			MatchCollection matches = re.Matches(source);
			// Walks the matches from last to first so that inserting markup after a match never
			// shifts the indexes of matches still to be processed.
			for (int i = matches.Count - 1; i >= 0; i--)
			{
				Match match = matches[i];
				if (!match.ToString().Contains("<"))
				{
					link = match.ToString();
					if (match.ToString().ToLower().StartsWith("www."))
						link = "http://" + match.ToString();
					source = source.Substring(0, match.Index) + "<a target=_blank href=\"" + EncodeHref(link) + "\">" + match.ToString() + "</a>" + source.Substring(match.Index + match.Length);
				}
				else
				{
					iTmp = match.ToString().IndexOf("<");
					s = match.ToString().Substring(0, iTmp);
					m = s;
					if (s.ToLower().StartsWith("www."))
						m = "http://" + s;
					source = source.Substring(0, match.Index) + "<a target=_blank href=\"" + EncodeHref(m) + "\">" + s + "</a>" + source.Substring(match.Index + s.Length);
				}
			}

			return source;
		}

		/// <summary>
		/// Only double quotes are escaped, because the result is placed inside a double-quoted href
		/// attribute.
		/// </summary>
		private static string EncodeHref(string url)
		{
			return url.Replace("\"", "&quot;");
		}

		private string Change2LinksFtp(string source)
		{
			string regular = @"(ftp://|ftp.)+\S+\b";
			Regex re = new Regex(regular, RegexOptions.IgnoreCase);
			string link;
			int iTmp;
			string s, m;
			MatchCollection matches = re.Matches(source);
			for (int i = matches.Count - 1; i >= 0; i--)
			{
				Match match = matches[i];
				if (source.LastIndexOf("<a ", match.Index, StringComparison.Ordinal) > source.LastIndexOf("</a>", match.Index, StringComparison.Ordinal))
					continue;
				if (!match.ToString().Contains("<"))
				{
					link = match.ToString();
					if (match.ToString().ToLower().StartsWith("ftp."))
						link = "ftp://" + match.ToString();
					source = source.Substring(0, match.Index) + "<a target=_blank href=\"" + EncodeHref(link) + "\">" + match.ToString() + "</a>" + source.Substring(match.Index + match.Length);
				}
				else
				{
					iTmp = match.ToString().IndexOf("<");
					s = match.ToString().Substring(0, iTmp);

					m = s;
					if (s.ToLower().StartsWith("ftp."))
						m = "ftp://" + s;
					source = source.Substring(0, match.Index) + "<a target=_blank href=\"" + EncodeHref(m) + "\">" + s + "</a>" + source.Substring(match.Index + s.Length);
				}
			}

			return source;
		}

		/// <summary>
		/// Change2Links
		/// </summary>
		internal string Change2Links(string source)
		{
			// The http pass must run first so that the ftp pass can recognise and skip addresses
			// it has already linked.
			return Change2LinksFtp(Change2LinksHttp(source));
		}

		/// <summary>
		/// Return a Text2Html Version
		/// </summary>
		internal string Change2Images(string source, DataView emoticons)
		{
			this.source = source;
			string strIDText = string.Empty, strCode;
			for (int i = 0; i < emoticons.Count; i++)
			{
				DataRowView oDataRow = emoticons[i];
				string strID = oDataRow["id"].ToString();
				strCode = oDataRow["Code"].ToString();
				string strName = oDataRow["Name"].ToString();

				// Builds the image path from MessagesSettings: folder, then Code, then extension.
				// Name becomes the alt text.
				source = source.Replace("img_" + strCode, "<img src='" + MessagesSettings.EmoticonsFolder + strCode + MessagesSettings.EmoticonsExtension + "' alt='" + strName + "'></img>");
			}
			return source;
		}

		internal string Change2ImagesShortcuts(string source, DataView emoticons)
		{
			this.source = source;
			string strIDText = string.Empty, strCode;
			for (int i = 0; i < emoticons.Count; i++)
			{
				DataRowView oDataRow = emoticons[i];
				string strTemp;
				strCode = oDataRow["id"].ToString();
				strIDText = oDataRow["Code"].ToString();
				strTemp = oDataRow["Name"].ToString();
              
				// Converts "img_" markers back to shortcut text. When a marker touches a tag
				// boundary, a space is added on that side; for example, an id ":)" turns ">img_C<"
				// into "> :) <". The padded forms are replaced first, and the last line catches
				// bare markers.
				source = source.Replace(">img_" + strIDText + "<", "> " + strCode + " <");
                source = source.Replace(">img_" + strIDText, "> " + strCode);
                source = source.Replace("img_" + strIDText + "<", strCode + " <");
				source = source.Replace("img_" + strIDText, strCode);
			}
			return source;
		}

		/// <summary>
		/// With from true, pairs go to fromDaltalor and their reverses to toDaltalor; with from
		/// false, the roles swap. The type's lists must already exist, or the indexer throws.
		/// </summary>
		private void InitSingleConversion(EmoticonConvert[] emoticons, ZenvaBex.AccountType type, bool from)
		{
			SortedList<ZenvaBex.AccountType, List<EmoticonConvert>> src = from ? fromDaltalor : toDaltalor;
			SortedList<ZenvaBex.AccountType, List<EmoticonConvert>> dest = !from ? fromDaltalor : toDaltalor;

			for (int i = 0; i < emoticons.Length; i++)
			{
				string shortSrc = emoticons[i].src;
				string shortDest = emoticons[i].dest;
				if (shortDest == "")
					shortDest = shortSrc;
				
				// Makes one alternate-case form: upper case if that differs, otherwise lower case.
				// For example, ":d" gives ":D", and ":-O" gives ":-o".
				string otherCase = shortSrc;
				if (otherCase.ToUpper() != shortSrc)
					otherCase = otherCase.ToUpper();
				else
					otherCase = otherCase.ToLower();
				
				string otherCaseDest = shortDest;
				if (otherCaseDest.ToUpper() != shortDest)
					otherCaseDest = otherCaseDest.ToUpper();
				else
					otherCaseDest = otherCaseDest.ToLower();


				bool biDir = emoticons[i].bothWays;

				// Trace for MSN ">:d<" to "({)": fromDaltalor gets ">:d<" and ">:D<" mapped to
				// "({)". Because bothWays is true, toDaltalor gets "({)" mapped to ">:d<". No case
				// variant is added for "({)", since its upper and lower forms are the same.
				src[type].Add(new EmoticonConvert(shortSrc, shortDest));
				if (shortSrc != otherCase)
					src[type].Add(new EmoticonConvert(otherCase, shortDest));
				if (biDir)
				{
					dest[type].Add(new EmoticonConvert(shortDest, shortSrc));
					if (shortDest != otherCaseDest)
						dest[type].Add(new EmoticonConvert(otherCaseDest, shortSrc));
				}
			}
		}

		private void InitConversions()
		{
			// Not synchronized; the flag is set before the lists are filled.
			if (alreadyInited)
				return;

			alreadyInited = true;

			toDaltalor.Add(ZenvaBex.AccountType.Yahoo, new List<EmoticonConvert>());
			toDaltalor.Add(ZenvaBex.AccountType.Msn, new List<EmoticonConvert>());
			toDaltalor.Add(ZenvaBex.AccountType.Aol, new List<EmoticonConvert>());

			fromDaltalor.Add(ZenvaBex.AccountType.Yahoo, new List<EmoticonConvert>());
			fromDaltalor.Add(ZenvaBex.AccountType.Msn, new List<EmoticonConvert>());
			fromDaltalor.Add(ZenvaBex.AccountType.Aol, new List<EmoticonConvert>());

			// The Daltalor tables are loaded first, so their reversed pairs precede the
			// incoming-only pairs in each toDaltalor list.
			InitSingleConversion(DaltalorToYahoo, ZenvaBex.AccountType.Yahoo, true);
			InitSingleConversion(DaltalorToMsn, ZenvaBex.AccountType.Msn, true);
			InitSingleConversion(DaltalorToAol, ZenvaBex.AccountType.Aol, true);
			InitSingleConversion(YahooToDaltalor, ZenvaBex.AccountType.Yahoo, false);
			InitSingleConversion(MsnToDaltalor, ZenvaBex.AccountType.Msn, false);
			InitSingleConversion(AolToDaltalor, ZenvaBex.AccountType.Aol, false);
		}

		public string UpdateEmoticons(string source, ZenvaBex.AccountType from, ZenvaBex.AccountType to)
		{
			if (source == null)
				return string.Empty;

			if (from == to)
				return source;

			// Mobile has no table, so text to or from it is returned unchanged.
			if (from == ZenvaBex.AccountType.Mobile || to == ZenvaBex.AccountType.Mobile)
				return source;

			// Text leaving Daltalor uses the target's fromDaltalor list. Any other source uses its
			// own toDaltalor list, so Yahoo to MSN yields Daltalor shortcuts. A type with no list
			// makes the indexer throw KeyNotFoundException.
			SortedList<ZenvaBex.AccountType, List<EmoticonConvert>> temp = (from == ZenvaBex.AccountType.Daltalor ? fromDaltalor : toDaltalor);
			ZenvaBex.AccountType other = from == ZenvaBex.AccountType.Daltalor ? to : from;
			List<EmoticonConvert> l = temp[other];
			// Replacements run one after another, so a later pair also sees text produced by
			// earlier ones.
			foreach (EmoticonConvert conversion in l)
				source = source.Replace(conversion.src, conversion.dest);

			return source;
		}

        /// <summary>
        /// Return a Text2Htmlshortcut Version
        /// </summary>
        internal string Change2ImagesCode(string source, DataView emoticons)
        {
			if (string.IsNullOrEmpty(source))
				return string.Empty;

			if (emoticons == null || emoticons.Table == null)
				return source;
		
			this.source = source;
			string strInput = source;

			// Swaps "</FONT>" for a placeholder so no shortcut can match inside the closing tag;
			// the tag is restored after the loop.
			strInput = strInput.Replace("</FONT>", "BBBBBBBBBB");

			// Handles ids from four characters down to one, so ":((" becomes a marker before ":("
			// can consume its prefix. Ids longer than four characters are never replaced. This
			// loop reads the underlying table rows, so the view's filter and sort do not apply.
			for (int size = 4; size > 0; size--)
				foreach (DataRow dr in emoticons.Table.Rows)
				{
					if (dr["id"].ToString().Length == size)
					{
						// Only the all-lower and all-upper forms of an id are matched; mixed-case
						// text is left as is.
						strInput = strInput.Replace(dr["id"].ToString().ToLower(), "img_" + dr["Code"].ToString());
						strInput = strInput.Replace(dr["id"].ToString().ToUpper(), "img_" + dr["Code"].ToString());
					}
				}

			strInput = strInput.Replace("BBBBBBBBBB", "</FONT>");

			return strInput;
        }
	}
}
