/*
 * Exposes the branding SVG resources as DevExpress SvgImage objects. Each getter calls
 * SvgImage.FromStream on every read rather than caching, so reading a property twice parses its
 * resource twice. Callers that use an image repeatedly should keep the returned object. Each
 * property reads the Svgs member of the same name.
 */
using DevExpress.Utils.Svg;
using SYVIRIO.Branding;

namespace SYVIRIO.UserControls
{
    public static class SvgImages
    {
        public static SvgImage Add => SvgImage.FromStream(Svgs.Add);
        public static SvgImage AlertCritical => SvgImage.FromStream(Svgs.AlertCritical);
        public static SvgImage AlertInfo => SvgImage.FromStream(Svgs.AlertInfo);
        public static SvgImage AlertWarning => SvgImage.FromStream(Svgs.AlertWarning);
        public static SvgImage ArrowDown => SvgImage.FromStream(Svgs.ArrowDown);
        public static SvgImage ArrowUp => SvgImage.FromStream(Svgs.ArrowUp);
        public static SvgImage Blank => SvgImage.FromStream(Svgs.Blank);
        public static SvgImage Busy => SvgImage.FromStream(Svgs.Busy);
        public static SvgImage Cancel => SvgImage.FromStream(Svgs.Cancel);
        /// <summary>
        /// Internal, so it is visible only inside this assembly.
        /// </summary>
        internal static SvgImage CheckGreen => SvgImage.FromStream(Svgs.CheckGreen);
        public static SvgImage Composite => SvgImage.FromStream(Svgs.Composite);

        public static SvgImage Delete => SvgImage.FromStream(Svgs.Delete);
        public static SvgImage DeleteGray => SvgImage.FromStream(Svgs.DeleteGray);
        /// <summary>
        /// An alias that returns Blank's image.
        /// </summary>
        public static SvgImage Empty => Blank;
        public static SvgImage Filter => SvgImage.FromStream(Svgs.Filter);
        public static SvgImage Help => SvgImage.FromStream(Svgs.Help);
        public static SvgImage NewActivation => SvgImage.FromStream(Svgs.NewActivation);
        
        public static SvgImage Revise => SvgImage.FromStream(Svgs.Revise);
        public static SvgImage Settings => SvgImage.FromStream(Svgs.Settings);
        public static SvgImage Shield => SvgImage.FromStream(Svgs.Shield);
        public static SvgImage TrialActivation => SvgImage.FromStream(Svgs.TrialActivation);
    }
}
