/*
 * Shows a read-only, formatted summary of one ItemMasterRow in a text view, or a centered
 * placeholder when nothing is selected. The constructor picks a set of named text tags by
 * operating system, and PrepareText and ClearText refer to those names when inserting text.
 * PrepareText rebuilds the buffer from scratch. It runs item fields through private helpers that
 * build a bibliography line and a title and strip markup from the notes and abstract.
 */
using System;
using System.Text.RegularExpressions;
using Gtk;
using Gdk;
using Pango;
using VelvoLiaLibs.Classes;
using VelvoLiaLibs.Entities;
using VelvoLiaLibs.Enums;
using VelvoLiaLibs.Tools;
using ValteLio.Classes;

namespace ValteLio.Controls
{
	[System.ComponentModel.ToolboxItem(true)]
	public partial class PreviewControl : Gtk.Bin
	{
		/// <summary>
		/// Assigned by whichever prepareFormattedTags method the constructor runs, and null until
		/// then, so ClearText and PrepareText rely on that call having happened.
		/// </summary>
		TextBuffer buffer;
		
		public PreviewControl()
		{
			// Build must run first because it creates textPreview, whose buffer the tag setup
			// takes.
			this.Build();
			
			// Mono on Linux and macOS gets larger point sizes (12 to 14) than other systems (8 to
			// 9). Both sets register the same tag names.
			if (GlobalVars.OpertatingSystem == VelvoLiaLibs.Enums.OperatingSystem.LinuxMono || GlobalVars.OpertatingSystem == VelvoLiaLibs.Enums.OperatingSystem.MacOSXMono)
				prepareFormattedTagsMacOSX ();
			else
				prepareFormattedTagsWindows ();
			
			ClearText ();
		}
		
		public void PrepareText (ItemMasterRow item)
		{	
			// Reset to left because ClearText leaves the view centered.
			textPreview.Justification = Gtk.Justification.Left;
			buffer.Clear ();
			// The iterator is passed by ref and sits after each insert, so the pieces appear in
			// call order: bibliography, title, authors, notes, abstract.
			TextIter _iter = buffer.StartIter;
			buffer.InsertWithTagsByName (ref _iter, prepareBibliography (item) + "\n", "smaller", "blur");
			buffer.InsertWithTagsByName (ref _iter, prepareTitle (item) + "\n", "bigger", "bold");
			buffer.InsertWithTagsByName (ref _iter, CommonTools.GetAuthorsString (item.Authors, false) + "\n", "smaller", "blur");

			string _notes = prepareNotes (item.Notes);
			// Notes are left out when nothing remains after tags and trailing backslash-n pairs
			// are stripped.
			if (_notes.Length > 0 && _notes != "")
				buffer.InsertWithTagsByName (ref _iter, _notes + "\n", "note");

			string _abstract = prepareAbstract (item.Abstract);
			if (_abstract != "" && _abstract.Length != 0) {
				buffer.InsertWithTagsByName (ref _iter, "Abstract\n", "bigger", "bold");
				buffer.InsertWithTagsByName (ref _iter, _abstract, "normal");
			}
		}
		
		public void ClearText()
		{		
			buffer.Clear();			
			TextIter _iter = buffer.StartIter;
			buffer.InsertWithTagsByName (ref _iter, "\n(No items selected)\n", "smaller", "blur");		
			this.textPreview.Justification = Gtk.Justification.Center;
		}
	
		
		private void prepareFormattedTagsMacOSX ()
		{
			this.buffer = this.textPreview.Buffer;		

			TextTag _tagsmaller = new TextTag("smaller");		
			_tagsmaller.SizePoints = 12;
			this.buffer.TagTable.Add(_tagsmaller);

			TextTag _tagbigger = new TextTag("bigger");		
			_tagbigger.SizePoints = 14;
			this.buffer.TagTable.Add(_tagbigger);

			TextTag _tagnormal = new TextTag("normal");		
			_tagnormal.SizePoints = 13;
			this.buffer.TagTable.Add(_tagnormal);

			TextTag _tagbold = new TextTag("bold");	
			_tagbold.Weight = Pango.Weight.Bold;
			this.buffer.TagTable.Add(_tagbold);

			TextTag _tagblur = new TextTag("blur");	
			_tagblur.ForegroundGdk = new Gdk.Color(85, 85, 85);
			this.buffer.TagTable.Add(_tagblur);

			TextTag _tagnote = new TextTag("note");	
			_tagnote.ForegroundGdk = new Gdk.Color(45, 45, 45);
			_tagnote.BackgroundGdk = new Gdk.Color(254, 248, 176);
			_tagnote.Family = "Georgia";
			_tagnote.SizePoints = 13;
			_tagnote.Indent = 5;
			_tagnote.LeftMargin = 7;
			_tagnote.RightMargin = 7;
			_tagnote.PixelsAboveLines = 7;
			_tagnote.PixelsBelowLines = 7;
			_tagnote.Style = Pango.Style.Italic;
			this.buffer.TagTable.Add(_tagnote);
		}

		private void prepareFormattedTagsWindows ()
		{
			this.buffer = this.textPreview.Buffer;		
			
			TextTag _tagsmaller = new TextTag("smaller");		
			_tagsmaller.SizePoints = 8;
			this.buffer.TagTable.Add(_tagsmaller);
			
			TextTag _tagbigger = new TextTag("bigger");		
			_tagbigger.SizePoints = 9;
			this.buffer.TagTable.Add(_tagbigger);
			
			TextTag _tagnormal = new TextTag("normal");		
			_tagnormal.SizePoints = 8.5;
			this.buffer.TagTable.Add(_tagnormal);
			
			TextTag _tagbold = new TextTag("bold");	
			_tagbold.Weight = Pango.Weight.Bold;
			this.buffer.TagTable.Add(_tagbold);
			
			TextTag _tagblur = new TextTag("blur");	
			_tagblur.ForegroundGdk = new Gdk.Color(85, 85, 85);
			this.buffer.TagTable.Add(_tagblur);
			
			TextTag _tagnote = new TextTag("note");	
			_tagnote.ForegroundGdk = new Gdk.Color(45, 45, 45);
			_tagnote.BackgroundGdk = new Gdk.Color(254, 248, 176);
			_tagnote.Family = "Georgia";
			_tagnote.SizePoints = 8.5;
			_tagnote.Indent = 5;
			_tagnote.LeftMargin = 7;
			_tagnote.RightMargin = 7;
			_tagnote.PixelsAboveLines = 7;
			_tagnote.PixelsBelowLines = 7;
			_tagnote.Style = Pango.Style.Italic;
			this.buffer.TagTable.Add(_tagnote);
		}

		/// <summary>
		/// Removes anything between &lt; and &gt; (shortest match) and any run of literal
		/// backslash-n pairs at the very end. The pattern \\n matches the two characters backslash
		/// and n, not a newline. For example, "&lt;b&gt;Key&lt;/b&gt; point" followed by two
		/// backslash-n pairs becomes "Key point".
		/// </summary>
		private string prepareNotes(string _notes)
		{
			return Regex.Replace(_notes, @"<.*?>|(\\n)*$","");
		}
		
		private string prepareTitle(ItemMasterRow currentItem)
		{
			string _title = currentItem.Title;
			//try to load patent number
			if (currentItem.ItemTypeID == ItemTypes.Patent)
			{
				// Patents get ID1 appended in parentheses when it is non-empty, otherwise ID2.
				// Both must be non-null because Length is read.
				if (currentItem.ID1.Length>0)
					_title = _title + " (" + currentItem.ID1 + ")";
				else if (currentItem.ID2.Length>0)
					_title = _title + " (" + currentItem.ID2 + ")";
			}
			
			return _title;
		}
		
		/// <summary>
		/// Each part is added only when non-empty, and _moreInfo decides whether a separator
		/// precedes pages and year. For example, Title2 "Nature", Volume "12", Volume2 "3", Pages
		/// "45-50" and PubDate "March 2001" with an empty PubYear yield "Nature 12 (3) : p 45-50,
		/// 2001".
		/// </summary>
		private string prepareBibliography(ItemMasterRow currentItem)
		{
			string _result = string.Empty;
			bool _moreInfo = false;

			//try to load secondary title
			if (currentItem.Title2.Length > 0 && currentItem.Title2 != string.Empty)
			{
				_result = _result + currentItem.Title2 + " ";
				_moreInfo = true;
			}
			// Dissertion items never show volume numbers.
			if (currentItem.ItemTypeID != ItemTypes.Dissertion)
			{
				//try to load volume
				if (currentItem.Volume.Length > 0 && currentItem.Volume != string.Empty)
				{
					_result = _result + currentItem.Volume + " ";
					_moreInfo = true;
				}
				//try to load volume2
				if (currentItem.Volume2.Length > 0 && currentItem.Volume2 != string.Empty)
				{
					_result = _result + "(" + currentItem.Volume2 + ") ";
					_moreInfo = true;
				}
			}
			
			//try to load pages
			if (currentItem.Pages.Length > 0 && currentItem.Pages != string.Empty)
			{
				_result += _moreInfo ? ": " : "";
				// Books get "pp. ", every other type gets "p ".
				_result = _result + (currentItem.ItemTypeID == ItemTypes.Book ? "pp. " : "p ") + currentItem.Pages;
				_moreInfo = true;
			}
			
			//try to load year
			if (currentItem.PubYear.Length > 0 && currentItem.PubYear != string.Empty)
				_result = _result + (_moreInfo ? ", " : "") + currentItem.PubYear;
			else if (currentItem.PubDate.Length > 0 && currentItem.PubDate != string.Empty)
			{
				// PubYear takes precedence over PubDate. From PubDate, the first four-digit run is
				// used if there is one, otherwise the whole date.
				if (Regex.Match(currentItem.PubDate, @"\d{4}").Success)
					_result = _result + (_moreInfo ? ", " : "") + Regex.Match(currentItem.PubDate,@"\d{4}").Value;
				else
					_result = _result + (_moreInfo ? ", " : "") + currentItem.PubDate;
			}
			
			return _result;
		}

		private string prepareAbstract(string _abstract)
		{
			string _result = String.Empty;
			// Whitespace runs, newlines included, collapse to single spaces first. This lets the
			// next pattern remove tags that spanned lines, since its dot does not match newlines.
			_result = Regex.Replace(_abstract, @"\s+"," ");
			_result = Regex.Replace(_result,@"^\s+|^\t+|<.*?>","");
			
			return _result;
		}
	}
}
