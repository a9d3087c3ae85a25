/*
 * Keeps two process-wide values, the current user and the operating system, in static fields
 * behind plain properties. It also builds a fixed list of ten sample reference items, each with
 * its attached name rows. PreviewControl reads the operating system once, in its constructor, to
 * choose its tag point sizes. Its PrepareText then renders one ItemMasterRow as a bibliography
 * line, a title line, a names line and optional notes and abstract. The sample rows use journal,
 * book section, book, conference, Dissertion, web page, classical and patent types, so they
 * exercise the type-dependent paths of prepareBibliography and prepareTitle.
 */
using System;
using System.Collections.Generic;
using VelvoLiaLibs.Classes;
using VelvoLiaLibs.Entities;
using VelvoLiaLibs.Enums;

namespace ValteLio.Classes
{
	/// <summary>
	/// Process-wide state. PreviewControl reads OpertatingSystem in its constructor to pick font
	/// sizes, so set it before any preview control is built.
	/// </summary>
	public static class GlobalVars
	{
		/// <summary>
		/// Backing field for CurrentUser. Nothing in this class assigns it, so it stays null until
		/// a caller sets the property.
		/// </summary>
		private static User _user;
		/// <summary>
		/// Until assigned, this holds the enum's zero value. PreviewControl takes the Mono point
		/// sizes only for LinuxMono or MacOSXMono, and the other sizes for every other value,
		/// including that default.
		/// </summary>
		private static VelvoLiaLibs.Enums.OperatingSystem _os;

		/// <summary>
		/// Get and set go straight to the static field with no null check, so every reader in the
		/// process sees the last value written.
		/// </summary>
		public static User CurrentUser 
		{
			get { return _user; } 
			set { _user = value; }
		}

		/// <summary>
		/// The tags are built once, in each PreviewControl constructor, so changing this value
		/// later does not resize controls that already exist.
		/// </summary>
		public static VelvoLiaLibs.Enums.OperatingSystem OpertatingSystem
		{
			get { return _os; }
			set { _os = value; }
		}
		
		/// <summary>
		/// Builds new objects on every call, so callers may change the returned rows without
		/// affecting later calls. There are ten rows, with SequenceNo 1 to 10 in list order. ItemID
		/// and NameID values are distinct across the whole list.
		/// </summary>
		public static List<ItemMasterRow> GetSampleItemList ()
		{
			// Rows are added in SequenceNo order, so list index i holds the row with SequenceNo i
			// + 1.
			List<ItemMasterRow> _result = new List<ItemMasterRow> ();

			//Article title 1
			ItemMasterRow _sampleData = new ItemMasterRow ();
			// Authors gets Add calls right after construction, so this relies on new
			// ItemMasterRow() providing a non-null list.
			_sampleData.ItemID = 249;
			// Every sample row carries UserID "5". CurrentUser is not consulted.
			_sampleData.UserID = "5";
			// SequenceNo follows the 1-based position in the returned list and is not derived from
			// ItemID.
			_sampleData.SequenceNo = 1;
			// Journal is not Book, so prepareBibliography prefixes the pages with "p " rather than
			// "pp. ".
			_sampleData.ItemTypeID = ItemTypes.Journal;
			_sampleData.Title = "The cyanoacrylate topical skin adhesives.";
			_sampleData.Title2 = "The American journal of emergency medicine";
			// Author holds the names as '|'-terminated "Last, Fore" entries, in the same order as
			// the Authors rows added below.
			_sampleData.Author = "Kennedy, J|Quinn, James V|Hollander, Judd E|";
			_sampleData.Affiliation = "Department of Emergency Medicine, University Hospital, Stony Brook, NY 11794-7400, USA. first.author@university.example";
			// For this journal row prepareBibliography gives "The American journal of emergency
			// medicine 26 (4) : p 490-6" before the year. That is Title2, Volume, Volume2 in
			// brackets, then ": " because earlier parts were present.
			_sampleData.Volume = "26";
			_sampleData.Volume2 = "4";
			// With PubYear empty, the four-digit run in "2000 May" ends the bibliography line with
			// ", 2000" after the pages.
			_sampleData.PubDate = "2000 May";
			_sampleData.Pages = "490-6";
			// PreviewControl reads ID1 and ID2 only for Patent rows, so for this Journal row
			// neither appears in the preview.
			_sampleData.ID1 = "0735-6757";
			_sampleData.ID2 = "18410821";
			// PreviewControl reads none of DOI, JournalAbbr, Affiliation, UserID or the two date
			// strings, so changing them does not alter the preview text.
			_sampleData.DOI = "10.1016/j.ajem.2007.05.015";
			// DateCreated and DateModified are the same 14-digit string on every row.
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "Am J Emerg Med";
			
			// The name rows are attached in the same order as the names in the flat Author string
			// above.
			NameMasterRow _sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 746;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Kennedy";
			_sampleAuthor.ForeName = "J";
			// Initials are literal values set per row rather than computed from ForeName, so they
			// can differ from it in length and spacing.
			_sampleAuthor.Initials = "J";
			_sampleAuthor.DisplayName = "Kennedy, J";
			// Each row object is added once and the variable is then pointed at a new
			// NameMasterRow, so no two entries share an instance.
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 747;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Quinn";
			_sampleAuthor.ForeName = "James V";
			_sampleAuthor.Initials = "JV";
			_sampleAuthor.DisplayName = "Quinn, James V";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 748;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Hollander";
			_sampleAuthor.ForeName = "Judd E";
			_sampleAuthor.Initials = "JE";
			_sampleAuthor.DisplayName = "Hollander, Judd E";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);
			//Article title 2
			
			_sampleData = new ItemMasterRow ();
			_sampleData.ItemID = 207;
			_sampleData.UserID = "5";
			_sampleData.SequenceNo = 2;
			// Traced through prepareBibliography with PubYear empty, this row gives "Control and
			// Dynamic Systems, Vol. 69 Multidimensional Systems 3 (2) : p 133-180, 1995". That is
			// Title2, Volume, Volume2 in brackets, then "p " because the type is not Book.
			_sampleData.ItemTypeID = ItemTypes.Book_Section;
			_sampleData.Title = "Techniques in array processing by means of transformations";
			_sampleData.Title2 = "Control and Dynamic Systems, Vol. 69 Multidimensional Systems";
			// Editors and publishers go into the same flat string as authors. A publisher entry
			// keeps its trailing comma before the '|'.
			_sampleData.Author = "Rezi, A|Allam, M|Leondes, CT|Academic Press,|";
			// Unused text fields get "" instead of staying unset. The fields PreviewControl
			// measures with Length (Title2, Volume, Volume2, Pages, ID1, ID2, PubDate) therefore
			// hold a string on every row.
			_sampleData.Affiliation = "";
			_sampleData.Volume = "3";
			_sampleData.Volume2 = "2";
			_sampleData.PubDate = "1995";
			_sampleData.Pages = "133-180";
			_sampleData.ID1 = "";
			_sampleData.ID2 = "";
			_sampleData.DOI = "";
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "";
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 558;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Rezi";
			_sampleAuthor.ForeName = "A";
			_sampleAuthor.Initials = "A";
			_sampleAuthor.DisplayName = "Rezi, A";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 559;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Allam";
			_sampleAuthor.ForeName = "M";
			_sampleAuthor.Initials = "M";
			_sampleAuthor.DisplayName = "Allam, M";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 560;
			// NameTypeID, not list position, marks the role. Authors here mixes authors, an editor
			// and a publisher.
			_sampleAuthor.NameTypeID = NameTypes.Editor;
			_sampleAuthor.LastName = "Leondes";
			_sampleAuthor.ForeName = "CT";
			_sampleAuthor.Initials = "C";
			_sampleAuthor.DisplayName = "Leondes, CT";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 561;
			_sampleAuthor.NameTypeID = NameTypes.Publisher;
			_sampleAuthor.LastName = "Academic Press";
			_sampleAuthor.ForeName = "";
			_sampleAuthor.Initials = "";
			// Publisher rows have empty ForeName and Initials, and DisplayName is LastName
			// followed by ", ".
			_sampleAuthor.DisplayName = "Academic Press, ";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);
			
			//Article title 3 (1/3) 
			
			_sampleData = new ItemMasterRow ();
			_sampleData.ItemID = 372;
			_sampleData.UserID = "5";
			_sampleData.SequenceNo = 3;
			// Book rows are the only ones for which prepareBibliography writes "pp. " before the
			// pages.
			_sampleData.ItemTypeID = ItemTypes.Book;
			_sampleData.Title = "An Introduction to Electrospinning and Nanofibers";
			_sampleData.Title2 = "";
			// The flat string lists five personal names and then one publisher name. The Authors
			// list below has the same six entries, with the publisher last.
			_sampleData.Author = "Ramakrishna, Seeram|Fujihara, Kazutoshi|Teo, Wee-eong|Lim, Teik-cheng|Ma, Zuwei|World Scientific Publishing Company,|";
			_sampleData.Affiliation = "";
			_sampleData.Volume = "";
			_sampleData.Volume2 = "";
			_sampleData.PubDate = "June 1, 2005";
			// This Book row has no Title2 or volume, so the preview shows its pages as "pp. 396"
			// with no leading ": ". If PubYear is empty, the year is the first four-digit run in
			// PubDate, here 2005.
			_sampleData.Pages = "396";
			_sampleData.ID1 = "978-9812564542 ";
			_sampleData.ID2 = "";
			_sampleData.DOI = "";
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "";
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 1196;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Ramakrishna";
			_sampleAuthor.ForeName = "Seeram";
			_sampleAuthor.Initials = "S";
			_sampleAuthor.DisplayName = "Ramakrishna, Seeram";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 1197;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Fujihara";
			_sampleAuthor.ForeName = "Kazutoshi";
			_sampleAuthor.Initials = "K";
			_sampleAuthor.DisplayName = "Fujihara, Kazutoshi";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 1198;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Teo";
			_sampleAuthor.ForeName = "Wee-eong";
			_sampleAuthor.Initials = "WE";
			_sampleAuthor.DisplayName = "Teo, Wee-eong";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 1199;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Lim";
			_sampleAuthor.ForeName = "Teik-cheng";
			_sampleAuthor.Initials = "T C ";
			_sampleAuthor.DisplayName = "Lim, Teik-cheng";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 1200;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Ma";
			_sampleAuthor.ForeName = "Zuwei";
			_sampleAuthor.Initials = "Z ";
			_sampleAuthor.DisplayName = "Ma, Zuwei";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 1201;
			_sampleAuthor.NameTypeID = NameTypes.Publisher;
			_sampleAuthor.LastName = "World Scientific Publishing Company";
			_sampleAuthor.ForeName = "";
			_sampleAuthor.Initials = "";
			_sampleAuthor.DisplayName = "World Scientific Publishing Company, ";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);


			//Article title 4 (2/3)
			_sampleData = new ItemMasterRow ();
			_sampleData.ItemID = 205;
			_sampleData.UserID = "5";
			_sampleData.SequenceNo = 4;
			// Unlike the other Book rows, this one has both volumes. With PubYear empty, the line
			// is "1 (4) : pp. 220-219, 2001", where ": " is added because the volumes came first.
			_sampleData.ItemTypeID = ItemTypes.Book;
			_sampleData.Title = "Family mediation: Facts, myths, and future prospects";
			_sampleData.Title2 = "";
			_sampleData.Author = "Kennedy, JF|McBean, Mary K|American Psychological Association,|";
			_sampleData.Affiliation = "";
			_sampleData.Volume = "1";
			_sampleData.Volume2 = "4";
			_sampleData.PubDate = "2001";
			_sampleData.Pages = "220-219";
			_sampleData.ID1 = "";
			_sampleData.ID2 = "";
			_sampleData.DOI = "";
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "";
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 562;
			// This row has editors and a publisher but no NameTypes.Author entry.
			_sampleAuthor.NameTypeID = NameTypes.Editor;
			_sampleAuthor.LastName = "Kennedy";
			_sampleAuthor.ForeName = "JF";
			_sampleAuthor.Initials = "J ";
			_sampleAuthor.DisplayName = "Kennedy, JF";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 563;
			_sampleAuthor.NameTypeID = NameTypes.Editor;
			_sampleAuthor.LastName = "McBean";
			_sampleAuthor.ForeName = "Mary K";
			_sampleAuthor.Initials = "M K ";
			_sampleAuthor.DisplayName = "McBean, Mary K";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 553;
			_sampleAuthor.NameTypeID = NameTypes.Publisher;
			_sampleAuthor.LastName = "American Psychological Association";
			_sampleAuthor.ForeName = "";
			_sampleAuthor.Initials = "";
			_sampleAuthor.DisplayName = "American Psychological Association, ";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);


			//Article title 5 (3/3)
			_sampleData = new ItemMasterRow ();
			_sampleData.ItemID = 609;
			_sampleData.UserID = "5";
			_sampleData.SequenceNo = 5;
			// With PubYear empty, and no Title2 or volume, the line starts at the pages: "pp. 162,
			// 1987".
			_sampleData.ItemTypeID = ItemTypes.Book;
			_sampleData.Title = "The Medical and Legal Implications of AIDS";
			_sampleData.Title2 = "";
			// The flat Author string is empty here, although the Authors list below receives one
			// publisher entry.
			_sampleData.Author = "";
			_sampleData.Affiliation = "";
			_sampleData.Volume = "";
			_sampleData.Volume2 = "";
			_sampleData.PubDate = "1987";
			_sampleData.Pages = "162";
			_sampleData.ID1 = "";
			_sampleData.ID2 = "";
			_sampleData.DOI = "";
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "";
			
			_sampleAuthor = new NameMasterRow ();
			// This is the only NameID that is not positive. This publisher row also differs from
			// the others in having an empty DisplayName.
			_sampleAuthor.NameID = int.MinValue;
			_sampleAuthor.NameTypeID = NameTypes.Publisher;
			_sampleAuthor.LastName = "Virginia Law Foundation Committee on Continuing Legal Education";
			_sampleAuthor.ForeName = "";
			_sampleAuthor.Initials = "";
			_sampleAuthor.DisplayName = "";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);
			
			//Article title 6
			
			_sampleData = new ItemMasterRow ();
			_sampleData.ItemID = 200;
			_sampleData.UserID = "5";
			_sampleData.SequenceNo = 6;
			// With PubYear empty, the bibliography line is the long Title2, a space, "10 ", then
			// ": p 251-328, 1996". Volume2 is empty, so no bracketed part is written.
			_sampleData.ItemTypeID = ItemTypes.Conference_Proceedings;
			_sampleData.Title = "Fear, panic, anxiety, and disorders of emotion";
			_sampleData.Title2 = "Nebraska Symposium on Motivation: Vol. 43.Perspectives on anxiety, panic, and fear";
			_sampleData.Author = "Barlow, DH|Chorpita, BF|Turovsky, J|Dienstbier, R|University of Nebraska Press,|";
			// This Affiliation is stored but does not appear in the preview.
			_sampleData.Affiliation = "Stanford University";
			_sampleData.Volume = "10";
			_sampleData.Volume2 = "";
			_sampleData.PubDate = "1996";
			_sampleData.Pages = "251-328";
			_sampleData.ID1 = "";
			_sampleData.ID2 = "";
			_sampleData.DOI = "";
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "";
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 540;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Barlow";
			_sampleAuthor.ForeName = "DH";
			_sampleAuthor.Initials = "D ";
			_sampleAuthor.DisplayName = "Barlow, DH";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 541;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Chorpita";
			_sampleAuthor.ForeName = "BF";
			_sampleAuthor.Initials = "B ";
			_sampleAuthor.DisplayName = "Chorpita, BF";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 542;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Turovsky";
			_sampleAuthor.ForeName = "J";
			_sampleAuthor.Initials = "J ";
			_sampleAuthor.DisplayName = "Turovsky, J";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			// The NameIDs need not follow list order: this editor has 544, and the publisher added
			// after it has 543.
			_sampleAuthor.NameID = 544;
			_sampleAuthor.NameTypeID = NameTypes.Editor;
			_sampleAuthor.LastName = "Dienstbier";
			_sampleAuthor.ForeName = "R";
			_sampleAuthor.Initials = "R";
			_sampleAuthor.DisplayName = "Dienstbier, R";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 543;
			_sampleAuthor.NameTypeID = NameTypes.Publisher;
			_sampleAuthor.LastName = "University of Nebraska Press";
			_sampleAuthor.ForeName = "";
			_sampleAuthor.Initials = "";
			_sampleAuthor.DisplayName = "University of Nebraska Press, ";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);
			
			//Article title 7 
			
			_sampleData = new ItemMasterRow ();
			_sampleData.ItemID = 201;
			_sampleData.UserID = "5";
			_sampleData.SequenceNo = 7;
			// For Dissertion rows prepareBibliography skips Volume and Volume2, so the text stored
			// in them here does not appear in the preview line.
			_sampleData.ItemTypeID = ItemTypes.Dissertion;
			_sampleData.Title = "The role of Pseudomonas aeruginosa 1244 pilin glycan in virulence";
			// For this Dissertion row, with PubYear empty, the line is "Master's Thesis : p 111,
			// 2005". Title2 is kept, and the two volume fields below are skipped.
			_sampleData.Title2 = "Master's Thesis";
			_sampleData.Author = "Roguskie, JM|American Press,|";
			_sampleData.Affiliation = "Stanford University";
			_sampleData.Volume = "Duquesne University";
			_sampleData.Volume2 = "Computer Science";
			_sampleData.PubDate = "2005";
			_sampleData.Pages = "111";
			_sampleData.ID1 = "";
			_sampleData.ID2 = "";
			_sampleData.DOI = "";
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "";
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 539;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Roguskie";
			_sampleAuthor.ForeName = "JM";
			_sampleAuthor.Initials = "J";
			_sampleAuthor.DisplayName = "Roguskie, JM";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 564;
			_sampleAuthor.NameTypeID = NameTypes.Publisher;
			_sampleAuthor.LastName = "American Press";
			_sampleAuthor.ForeName = "";
			_sampleAuthor.Initials = "";
			_sampleAuthor.DisplayName = "American Press, ";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);
			
			//Article title 8 
			
			_sampleData = new ItemMasterRow ();
			_sampleData.ItemID = 202;
			_sampleData.UserID = "5";
			_sampleData.SequenceNo = 8;
			// This row has no Title2, volume or pages, so the moreInfo flag stays false. With
			// PubYear empty, the bibliography line is just "2007", with no leading comma.
			_sampleData.ItemTypeID = ItemTypes.Web_Page;
			_sampleData.Title = "Cool cosmos";
			_sampleData.Title2 = "";
			_sampleData.Author = "Thaller, M|World Scientific Company,|";
			// In this Web_Page row, Affiliation holds the page's web address.
			_sampleData.Affiliation = "http://coolcosmos.ipac.caltech.edu/";
			_sampleData.Volume = "";
			_sampleData.Volume2 = "";
			_sampleData.PubDate = "2007";
			_sampleData.Pages = "";
			_sampleData.ID1 = "";
			_sampleData.ID2 = "";
			_sampleData.DOI = "";
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "";
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 545;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Thaller";
			_sampleAuthor.ForeName = "M";
			_sampleAuthor.Initials = "M ";
			_sampleAuthor.DisplayName = "Thaller, M";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 546;
			_sampleAuthor.NameTypeID = NameTypes.Publisher;
			_sampleAuthor.LastName = "World Scientific Company";
			_sampleAuthor.ForeName = "";
			_sampleAuthor.Initials = "";
			_sampleAuthor.DisplayName = "World Scientific Company, ";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);
			
			//Article title 9 
			_sampleData = new ItemMasterRow ();
			_sampleData.ItemID = 840;
			_sampleData.UserID = "5";
			_sampleData.SequenceNo = 9;
			// PubDate is empty on this row. If PubYear is also empty, no year is appended, and the
			// line ends with the pages after "p ".
			_sampleData.ItemTypeID = ItemTypes.Classical;
			_sampleData.Title = "The Iliad of Homer";
			_sampleData.Title2 = "";
			_sampleData.Author = "Richmond, Lattimore|";
			_sampleData.Affiliation = "";
			_sampleData.Volume = "";
			_sampleData.Volume2 = "";
			_sampleData.PubDate = "";
			_sampleData.Pages = "91�92";
			_sampleData.ID1 = "";
			_sampleData.ID2 = "";
			_sampleData.DOI = "";
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "";
			
			_sampleAuthor = new NameMasterRow ();
			// This NameID is higher than those of row 10, which appears later in the list. The IDs
			// are unique but are not ordered by position.
			_sampleAuthor.NameID = 5040;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Richmond";
			_sampleAuthor.ForeName = "Lattimore";
			_sampleAuthor.Initials = "L";
			_sampleAuthor.DisplayName = "Richmond, Lattimore";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);
			
			//Article title 10
			
			_sampleData = new ItemMasterRow ();
			_sampleData.ItemID = 839;
			_sampleData.UserID = "5";
			_sampleData.SequenceNo = 10;
			// For Patent rows prepareTitle appends ID1 in brackets, giving "... region (6933368)".
			// ID2 is used only when ID1 is empty.
			_sampleData.ItemTypeID = ItemTypes.Patent;
			_sampleData.Title = "Increasing antibody affinity by altering glycosylation of immunoglobulin variable region";
			_sampleData.Title2 = "";
			// Two publisher entries follow the authors, so the flat string ends with two
			// comma-terminated names.
			_sampleData.Author = "Co, MS|Scheinberg, DA|Queen, CL|Protein Design Labs, Inc.,|Memorial Sloan Kettering Cancer Center,|";
			_sampleData.Affiliation = "";
			_sampleData.Volume = "";
			_sampleData.Volume2 = "";
			// PubDate formats vary across rows: year only, year and month, full date, or empty.
			// When PubYear is empty, the preview takes the first four-digit run, or the whole
			// PubDate if it has none.
			_sampleData.PubDate = "Mar 11, 2004";
			// With PubYear empty, the bibliography line for this Patent row is "p 14, 2004". It
			// has no Title2 or volumes, so no ": " precedes the pages.
			_sampleData.Pages = "14";
			_sampleData.ID1 = "6933368";
			_sampleData.ID2 = "10/084,825";
			_sampleData.DOI = "";
			_sampleData.DateCreated = "20120321141632";
			_sampleData.DateModified = "20120321141632";
			_sampleData.JournalAbbr = "";
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 5035;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Co";
			_sampleAuthor.ForeName = "MS";
			_sampleAuthor.Initials = "M";
			_sampleAuthor.DisplayName = "Co, MS";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 5036;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Scheinberg";
			_sampleAuthor.ForeName = "DA";
			_sampleAuthor.Initials = "D";
			_sampleAuthor.DisplayName = "Scheinberg, DA";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 5037;
			_sampleAuthor.NameTypeID = NameTypes.Author;
			_sampleAuthor.LastName = "Queen";
			_sampleAuthor.ForeName = "CL";
			_sampleAuthor.Initials = "C";
			_sampleAuthor.DisplayName = "Queen, CL";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 5038;
			_sampleAuthor.NameTypeID = NameTypes.Publisher;
			_sampleAuthor.LastName = "Protein Design Labs, Inc.";
			_sampleAuthor.ForeName = "";
			_sampleAuthor.Initials = "";
			_sampleAuthor.DisplayName = "Protein Design Labs, Inc., ";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_sampleAuthor = new NameMasterRow ();
			_sampleAuthor.NameID = 5039;
			_sampleAuthor.NameTypeID = NameTypes.Publisher;
			_sampleAuthor.LastName = "Memorial Sloan Kettering Cancer Center";
			_sampleAuthor.ForeName = "";
			_sampleAuthor.Initials = "";
			_sampleAuthor.DisplayName = "Memorial Sloan Kettering Cancer Center, ";
			_sampleData.Authors.Add (_sampleAuthor);
			
			_result.Add (_sampleData);

			// The caller receives a new list of ten new rows on each call. None of the rows is
			// shared with an earlier result.
			return _result;
		}
	}
}
