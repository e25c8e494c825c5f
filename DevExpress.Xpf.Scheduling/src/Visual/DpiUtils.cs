/*
 * Snaps a device-independent length to whole physical pixels at the horizontal screen scale, then
 * converts it back to device-independent units.
 */
using System;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Scheduling.Visual {
	internal static class DpiUtils {
		public static double RoundToDpi(this double value, MidpointRounding midpointRounding = MidpointRounding.ToEven) {
			double dpiFactor = ScreenHelper.ScaleX;
			double scaledValue = value * dpiFactor;
			// Rounding to five decimals first stops float noise such as 14.9999999 from flooring
			// to the pixel below.
			double intermediateValue = Math.Round(scaledValue, 5);
			double integralPart = Math.Floor(intermediateValue);
			double fractionalPart = Math.Round(intermediateValue - integralPart, midpointRounding);
			return (integralPart + fractionalPart) / dpiFactor;
		}
	}
}
