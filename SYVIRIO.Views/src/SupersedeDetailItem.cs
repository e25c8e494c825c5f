/*
 * Holds one read-only row of supersedence details, filled either from a PackageInfo or from a
 * WsusUpdate, plus a label given by the caller.
 */
using System;
using System.Diagnostics;
using MELRERO.Core;
using SYVIRIO.Controllers;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Views
{
	[DebuggerDisplay("{Title} ({Id})")]
	public sealed class SupersedeDetailItem
	{
		private readonly string _article;
		private readonly string _bulletin;
		private readonly Guid _id;
		private readonly string _label;
		private readonly string _published;
		private readonly string _title;

		public SupersedeDetailItem(string label, PackageInfo packageInfo)
		{
			// Only the package is checked, so the label may be null.
			Argument.NotNull(packageInfo, nameof(packageInfo));

			_label = label;
			_id = packageInfo.UniqueId;
			_title = packageInfo.Title;
			_bulletin = packageInfo.BulletinId;
			_article = packageInfo.KBArticle;
			// The package's IsInWsus flag becomes yes or no text.
			_published = packageInfo.IsInWsus.ToYesNo();
		}

		public SupersedeDetailItem(string label, WsusUpdate wsusUpdate)
		{
			Argument.NotNull(wsusUpdate, nameof(wsusUpdate));

			_label = label;
			_id = wsusUpdate.UniqueId;
			_title = wsusUpdate.Title;
			_bulletin = wsusUpdate.BulletinId;
			_article = wsusUpdate.KBArticle;
			// Unlike the package constructor, no flag is read here: a WsusUpdate always gets the
			// text for true.
			_published = true.ToYesNo();
		}

		public string Article
		{
			get { return _article; }
		}

		public string Bulletin
		{
			get { return _bulletin; }
		}

		public Guid Id
		{
			get { return _id; }
		}

		public string Label
		{
			get { return _label; }
		}

		public string Published
		{
			get { return _published; }
		}

		public string Title
		{
			get { return _title; }
		}
	}
}
