/*
 * Turns cited items into in-text citations and a reference list under a style read from JSON.
 * GenerateCitation first numbers the items of a ReferenceCitationItem in order of first citation
 * across all its blocks. It then fills each block's pieces through the numbered writer or the
 * author-and-year writer, and can build the reference list from that numbering or from an
 * alphabetical sort. Both writers share the private helpers that pick names, year, title and
 * source from each ItemMasterRow. toPlainText strips the HTML-like markup last, when plain text is
 * asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VelvoLiaLibs.Entities;
using VelvoLiaLibs.Enums;

namespace CitationEngine.CitationGenerator
{
	/// <summary>
	/// The journal-name part of a style's JSON; when it is absent, journalField falls back to a new
	/// instance with the default NameFormat and IsAPA false.
	/// </summary>
	public class JournalNameField
	{
		public JournalNameFormat NameFormat { get; set; }
		/// <summary>
		/// When true, authorDateReference puts the volume inside the italics together with the
		/// journal name.
		/// </summary>
		public bool IsAPA { get; set; }
	}

	public class ItemTypeFields
	{
		/// <summary>
		/// Initialized so that a style whose JSON lacks this object still gets a usable one;
		/// journalField still checks for null, which JSON can set explicitly.
		/// </summary>
		public JournalNameField JournalName { get; set; } = new JournalNameField ();
	}

	public class ItemTypeStyle
	{
		public ItemTypeFields Fields { get; set; } = new ItemTypeFields ();
	}

	public class ReferenceStyle
	{
		/// <summary>Keyed by item type name; journals read "JournalArticle".</summary>
		public Dictionary<string, ItemTypeStyle> ItemTypes { get; set; } = new Dictionary<string, ItemTypeStyle> ();
	}

	/// <summary>
	/// A citation style as the account server sends it in JSON. Numbered styles cite by number in
	/// order of first citation and list the references in that order; the others cite by author
	/// and year and list the references alphabetically.
	/// </summary>
	public class CitationStyle
	{
		public string Name { get; set; } = "";
		public bool Numbered { get; set; }
		public ReferenceStyle Reference { get; set; } = new ReferenceStyle ();

		/// <summary>
		/// Fills each block's FormatString with its in-text citation and, when
		/// bGenerateReferenceList is set, rci.FormatString with the reference list: every cited
		/// item once, each entry led by "&lt;br /&gt;". The text is HTML-like (&amp;nbsp;, &lt;i&gt;)
		/// unless bPlainText is set, which gives plain text with the entries on separate lines.
		/// </summary>
		public void GenerateCitation (ReferenceCitationItem rci, bool bGenerateReferenceList, bool bPlainText)
		{
			// First pass: each distinct ItemID gets the next number when first met, scanning
			// blocks and entries in order. For blocks [A, B] and [B, C], A is 1, B is 2 and C is
			// 3, and cited holds A, B and C once each.
			List<ItemMasterRow> cited = new List<ItemMasterRow> ();
			Dictionary<int, int> numbers = new Dictionary<int, int> ();
			foreach (TextCitationItem block in rci.TextCitations) {
				foreach (CitationEntry entry in block.Items) {
					if (!numbers.ContainsKey (entry.Item.ItemID)) {
						cited.Add (entry.Item);
						numbers [entry.Item.ItemID] = cited.Count;
					}
				}
			}

			// The second pass needs the complete numbering, so it cannot be merged with the first;
			// plain text is applied piece by piece, so the block keeps its list of pieces.
			foreach (TextCitationItem block in rci.TextCitations) {
				block.FormatString = Numbered ? numberedInText (block, numbers) : authorDateInText (block);
				if (bPlainText)
					block.FormatString = block.FormatString.ConvertAll (toPlainText);
			}

			// Cleared first, so a call without a reference list leaves no text from an earlier
			// call.
			rci.FormatString = "";
			if (!bGenerateReferenceList)
				return;
			// Author-and-year lists sort by sortKey (cited names, year, title) ignoring case;
			// numbered lists keep the order of first citation, so entry n is item n.
			if (!Numbered)
				cited = cited.OrderBy (item => sortKey (item), StringComparer.OrdinalIgnoreCase).ToList ();
			List<string> entries = cited.ConvertAll (item => Numbered ? numbers [item.ItemID] + ".&nbsp;" + numberedReference (item) : authorDateReference (item));
			// Plain text joins the entries with newlines; otherwise each entry is led by a
			// line-break tag, so the list itself begins with one.
			rci.FormatString = bPlainText ? string.Join ("\n", entries.ConvertAll (toPlainText)) : string.Concat (entries.Select (entry => "<br />" + entry));
		}

		// In-text citations

		private List<string> authorDateInText (TextCitationItem block)
		{
			// Pieces are "(", one per entry and ")"; entries after the first carry the "; "
			// separator, so two entries give "(", "Smith, 2001", "; Lee&nbsp;&&nbsp;Kim, 1999",
			// ")".
			List<string> pieces = new List<string> { "(" };
			for (int i = 0; i < block.Items.Count; i++) {
				CitationEntry entry = block.Items [i];
				pieces.Add ((i > 0 ? "; " : "") + entry.Prefix + citedNames (entry.Item) + ", " + year (entry.Item) + entry.Suffix);
			}
			pieces.Add (")");
			return pieces;
		}

		private List<string> numberedInText (TextCitationItem block, Dictionary<int, int> numbers)
		{
			string text;
			// Bare entries are sorted, deduplicated and compressed. Once any entry has a prefix or
			// suffix, the numbers stay in cited order joined by ", ", so each number keeps its own
			// text.
			if (block.Items.All (entry => entry.Prefix == "" && entry.Suffix == ""))
				text = compressNumbers (block.Items.Select (entry => numbers [entry.Item.ItemID]).Distinct ().OrderBy (n => n).ToList ());
			else
				text = string.Join (", ", block.Items.Select (entry => entry.Prefix + numbers [entry.Item.ItemID] + entry.Suffix));
			return new List<string> { "[", text, "]" };
		}

		/// <summary>Three or more numbers in a row become a range: 1, 2, 3, 5 gives "1-3,5".</summary>
		private static string compressNumbers (List<int> sorted)
		{
			// Walks runs of consecutive numbers, advancing j while the next number is one more.
			// For 4, 5, 7, 8, 9 the first run stops at j = 1 and, being two long, gives "4" and
			// "5"; the next run gives "7-9", so the result is "4,5,7-9".
			List<string> parts = new List<string> ();
			for (int i = 0; i < sorted.Count;) {
				int j = i;
				while (j + 1 < sorted.Count && sorted [j + 1] == sorted [j] + 1)
					j++;
				if (j - i >= 2)
					parts.Add (sorted [i] + "-" + sorted [j]);
				else
					for (int k = i; k <= j; k++)
						parts.Add (sorted [k].ToString ());
				i = j + 1;
			}
			return string.Join (",", parts);
		}

		private static string citedNames (ItemMasterRow item)
		{
			NameTypes type;
			// With no usable names the title stands in; two names are joined by a non-breaking
			// "&", and three or more become the first name with " et al.".
			List<NameMasterRow> names = primaryNames (item, out type);
			if (names.Count == 0)
				return item.Title;
			if (names.Count == 1)
				return names [0].LastName;
			if (names.Count == 2)
				return names [0].LastName + "&nbsp;&&nbsp;" + names [1].LastName;
			return names [0].LastName + " et al.";
		}

		// Reference list entries

		private string authorDateReference (ItemMasterRow item)
		{
			NameTypes type;
			List<NameMasterRow> names = primaryNames (item, out type);
			// Publishers, and people with no initials, show only the last name; others become, for
			// example, "Smith, J. P." from the initials "JP".
			List<string> parts = names.ConvertAll (name => type == NameTypes.Publisher || initials (name) == "" ? name.LastName
				: name.LastName + ", " + string.Join (" ", initials (name).Select (c => c + ".")));
			// Names are comma-joined with ", & " before the last one, so two names give "Smith,
			// J., & Lee, K.".
			string who = parts.Count <= 1 ? string.Join ("", parts) : string.Join (", ", parts.Take (parts.Count - 1)) + ", & " + parts.Last ();
			if (type == NameTypes.Editor)
				who += parts.Count > 1 ? " (Eds.)" : " (Ed.)";

			string title = sentence (fullTitle (item));
			string source;
			if (item.ItemTypeID == ItemTypes.Journal) {
				JournalNameField journal = journalField ();
				string name = journalName (item);
				// Name "J Biol", Volume "12", Volume2 "3" and Pages "1-9" give "<i>J Biol,
				// 12</i>(3), 1-9." under IsAPA and "<i>J Biol</i>, 12(3), 1-9." otherwise.
				source = (journal.IsAPA ? "<i>" + join (", ", name, item.Volume) + "</i>" : join (", ", "<i>" + name + "</i>", item.Volume))
					+ (item.Volume2 != "" ? "(" + item.Volume2 + ")" : "") + (item.Pages != "" ? ", " + item.Pages : "");
				source = sentence (source);
			} else {
				// Other items with a Title2 read as part of a larger work, as in "Chapter. In
				// <i>Book</i> (pp. 5-9)."; without a Title2 the title itself is italic.
				title = item.Title2 != "" ? title + " In <i>" + item.Title2 + "</i>" + (item.Pages != "" ? " (pp. " + item.Pages + ")." : ".") : "<i>" + title + "</i>";
				source = sentence (publisher (item));
			}
			// Without names the title moves ahead of the year, giving "Title. (2001)." instead of
			// "Smith, J. (2001). Title.".
			string lead = who != "" ? who + " (" + year (item) + "). " + title : title + " (" + year (item) + ").";
			return join (" ", lead, source);
		}

		private string numberedReference (ItemMasterRow item)
		{
			NameTypes type;
			List<NameMasterRow> names = primaryNames (item, out type);
			// At most six names are kept, each "Last IN" with undotted initials; more than six
			// adds ", et al".
			List<string> parts = names.Take (6).Select (name => type == NameTypes.Publisher ? name.LastName : join (" ", name.LastName, initials (name))).ToList ();
			string who = string.Join (", ", parts) + (names.Count > 6 ? ", et al" : "");
			if (type == NameTypes.Editor)
				who += parts.Count > 1 ? ", editors" : ", editor";

			string text = join (" ", sentence (who), sentence (fullTitle (item)));
			if (item.ItemTypeID == ItemTypes.Journal) {
				string volume = item.Volume + (item.Volume2 != "" ? "(" + item.Volume2 + ")" : "");
				// Journal entries end like "J Biol. 2001;12(3):1-9.", and the volume or pages part
				// is left out when it is empty.
				return join (" ", text, sentence (journalName (item)), year (item) + (volume != "" ? ";" + volume : "") + (item.Pages != "" ? ":" + item.Pages : "") + ".");
			}
			if (item.Title2 != "")
				text += " In: " + sentence (item.Title2);
			string publisherName = publisher (item);
			// Other items end with "Publisher; 2001." and then "p. 5-9." when pages are set; join
			// drops any empty part.
			return join (" ", text, (publisherName != "" ? publisherName + "; " : "") + year (item) + ".", item.Pages != "" ? "p. " + item.Pages + "." : "");
		}

		// Fields

		private JournalNameField journalField ()
		{
			ItemTypeStyle itemType;
			// Any step of this path may be absent or null in the JSON, so each one is checked
			// before use.
			if (Reference != null && Reference.ItemTypes != null && Reference.ItemTypes.TryGetValue ("JournalArticle", out itemType)
				&& itemType.Fields != null && itemType.Fields.JournalName != null)
				return itemType.Fields.JournalName;
			return new JournalNameField ();
		}

		private string journalName (ItemMasterRow item)
		{
			// Title2 holds the full journal name; it is used when the style asks for it or when
			// the abbreviation is blank.
			if (journalField ().NameFormat == JournalNameFormat.UseFullName || item.JournalAbbr.Trim () == "")
				return item.Title2;
			return item.JournalAbbr;
		}

		/// <summary>The authors; else the editors; else the publishers.</summary>
		private static List<NameMasterRow> primaryNames (ItemMasterRow item, out NameTypes type)
		{
			// Authors come first, then editors, then publishers; names with a blank last name do
			// not count, and the first kind that has any names wins.
			foreach (NameTypes candidate in new [] { NameTypes.Author, NameTypes.Editor, NameTypes.Publisher }) {
				List<NameMasterRow> names = item.Authors.Where (name => name.NameTypeID == candidate && name.LastName.Trim () != "").ToList ();
				if (names.Count > 0) {
					type = candidate;
					return names;
				}
			}
			// With no names at all the reported kind is Author and the list is empty, which makes
			// citedNames fall back to the title.
			type = NameTypes.Author;
			return new List<NameMasterRow> ();
		}

		private static string publisher (ItemMasterRow item)
		{
			NameTypes type;
			// When publishers already serve as the primary names, they are not repeated as the
			// source.
			primaryNames (item, out type);
			if (type == NameTypes.Publisher)
				return "";
			return string.Join (", ", item.Authors.Where (name => name.NameTypeID == NameTypes.Publisher).Select (name => name.LastName));
		}

		private static string initials (NameMasterRow name)
		{
			// Initials come from the Initials field or, when it is blank, from the first letter of
			// each ForeName part split at spaces and hyphens. Only letters are kept, upper-cased:
			// "jean-paul" gives "JP", and so does "J.P.".
			string source = name.Initials.Trim () != "" ? name.Initials
				: string.Concat (name.ForeName.Split (new [] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries).Select (part => part.Substring (0, 1)));
			return new string (source.Where (char.IsLetter).ToArray ()).ToUpperInvariant ();
		}

		private static string year (ItemMasterRow item)
		{
			// PubYear wins when it is set; otherwise the first four digits in a row in PubDate are
			// used, else "n.d.".
			if (item.PubYear.Trim () != "")
				return item.PubYear.Trim ();
			Match match = Regex.Match (item.PubDate, @"\d{4}");
			return match.Success ? match.Value : "n.d.";
		}

		/// <summary>Patents carry their number after the title.</summary>
		private static string fullTitle (ItemMasterRow item)
		{
			string number = item.ID1 != "" ? item.ID1 : item.ID2;
			return item.ItemTypeID == ItemTypes.Patent && number != "" ? item.Title + " (" + number + ")" : item.Title;
		}

		private static string sortKey (ItemMasterRow item)
		{
			return citedNames (item) + " " + year (item) + " " + item.Title;
		}

		private static string sentence (string text)
		{
			text = text.Trim ();
			// Adds a period unless the trimmed text is empty or already ends in ".", "?" or "!".
			return text == "" || ".?!".IndexOf (text [text.Length - 1]) >= 0 ? text : text + ".";
		}

		private static string join (string separator, params string[] parts)
		{
			// Empty or whitespace parts are dropped before joining, so missing fields leave no
			// stray separators.
			return string.Join (separator, parts.Where (part => part.Trim () != ""));
		}

		private static string toPlainText (string html)
		{
			// Line breaks become newlines before the other tags are removed, and &nbsp; becomes a
			// plain space.
			string text = Regex.Replace (html, @"<br\s*/?>", "\n");
			text = Regex.Replace (text, "<[^>]+>", "");
			return text.Replace ("&nbsp;", " ");
		}
	}

	/// <summary>
	/// The citations of one document: its in-text blocks in order, and after GenerateCitation the
	/// reference list in FormatString.
	/// </summary>
	public class ReferenceCitationItem
	{
		public List<TextCitationItem> TextCitations = new List<TextCitationItem> ();
		public string FormatString = "";

		public TextCitationItem AddBlock ()
		{
			TextCitationItem block = new TextCitationItem ();
			TextCitations.Add (block);
			return block;
		}
	}

	/// <summary>
	/// One in-text citation of one or more items. After GenerateCitation its FormatString holds
	/// the pieces of the citation text, to be joined with no separator.
	/// </summary>
	public class TextCitationItem
	{
		internal List<CitationEntry> Items = new List<CitationEntry> ();
		public List<string> FormatString = new List<string> ();

		/// <summary>
		/// Cites item, with text put before and after it (such as "see " or ", p. 5") and index,
		/// the running number of this citation in its document.
		/// </summary>
		public void AddItem (ItemMasterRow item, string prefix, int index, string suffix)
		{
			// A null prefix or suffix becomes empty, which numberedInText then treats as a bare
			// entry.
			Items.Add (new CitationEntry { Item = item, Prefix = prefix ?? "", Index = index, Suffix = suffix ?? "" });
		}
	}

	internal class CitationEntry
	{
		public ItemMasterRow Item;
		public string Prefix;
		public int Index;
		public string Suffix;
	}
}
