/*
 * Supplies XML syntax-highlighting colors from the active DevExpress skin of the given
 * look-and-feel, falling back to fixed colors when no skin is found. Each getter queries the skin
 * afresh, so colors follow skin changes; most use the two private helpers.
 */
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.Skins;

namespace SYVIRIO.Forms
{
	internal sealed class XmlSyntaxColors
	{
		private readonly UserLookAndFeel _lookAndFeel;

		internal XmlSyntaxColors(UserLookAndFeel lookAndFeel)
		{
			_lookAndFeel = lookAndFeel;
		}

		internal Color BackColor
		{
			get { return GetCommonBackColorByName(CommonSkins.SkinButton, Color.White); }
		}

		internal Color CommentColor
		{
			get { return GetCommonColorByName(CommonSkins.SkinInformationColor, Color.Green); }
		}

		internal Color CustomKeywordBackColor
		{
			// Uses the same warning skin color as StringColor, so the two match under a skin; only
			// their defaults differ.
			get { return GetCommonColorByName(CommonSkins.SkinWarningColor, Color.Yellow); }
		}

		internal Color CustomKeywordForeColor
		{
			// Read directly because it needs the button element's fore color, which neither helper
			// returns.
			get { return CommonSkins.GetSkin(_lookAndFeel)?.CommonSkin[CommonSkins.SkinButton].Color.ForeColor ?? Color.Black; }
		}

		internal Color KeywordColor
		{
			get { return GetCommonColorByName(CommonSkins.SkinQuestionColor, Color.Blue); }
		}

		internal Color StringColor
		{
			get { return GetCommonColorByName(CommonSkins.SkinWarningColor, Color.Brown); }
		}

		internal Color TextColor
		{
			get { return GetCommonColorByName(CommonColors.WindowText, Color.Black); }
		}

		internal Color XmlAttributeColor
		{
			get { return GetCommonColorByName(CommonSkins.SkinCriticalColor, Color.Red); }
		}

		internal Color XmlCommentColor
		{
			get { return GetCommonColorByName(CommonColors.DisabledText, Color.Gray); }
		}

		private Color GetCommonBackColorByName(string colorName, Color defaultColor)
		{
			// The default applies when GetSkin yields null, ending the null-conditional chain.
			return CommonSkins.GetSkin(_lookAndFeel)?.CommonSkin[colorName].Color.BackColor ?? defaultColor;
		}

		private Color GetCommonColorByName(string colorName, Color defaultColor)
		{
			return CommonSkins.GetSkin(_lookAndFeel)?.Colors[colorName] ?? defaultColor;
		}
	}
}
