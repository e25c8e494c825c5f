/*
 * Adds SVG icon helpers to a DevExpress button: the two shorter SetImage overloads fill in a
 * 16-pixel square and a middle-left placement, then pass on to the full overload, which sets every
 * image option.
 */
using MELRERO.Core;
using SvgImage = DevExpress.Utils.Svg.SvgImage;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Drawing;

namespace SYVIRIO.UserControls.STControls
{
	[ToolboxItem(true)]
	public sealed class STSimpleButton : SimpleButton
	{
		public void SetImage(SvgImage image)
		{
			SetImage(image, 16);
		}
		
		public void SetImage(SvgImage image, int squareDimension)
		{
			SetImage(image, squareDimension, ImageLocation.MiddleLeft);
		}

		public void SetImage(SvgImage image, int squareDimension, ImageLocation location)
		{
			Argument.Positive(squareDimension, nameof(squareDimension));
			Image = null;
			// A button with no text centres its icon whatever location was asked; for example,
			// Text "" with MiddleLeft still gives MiddleCenter.
			ImageLocation = string.IsNullOrEmpty(Text) ? ImageLocation.MiddleCenter : location;
			ImageOptions.SvgImageSize = new Size(squareDimension, squareDimension);
			ImageOptions.SvgImage = image;
			ImageOptions.SvgImageColorizationMode = SvgImageColorizationMode.Default;
		}
	}
}
