/*
 * Turns DateTimeRange values into English text for .NET composite formatting. The base class
 * serves as both IFormatProvider and ICustomFormatter, since GetFormat returns the instance
 * itself, and it hands ranges to a subclass's FormatCore. Any other argument, including null,
 * formats as an empty string.
 */
using System;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
    abstract class DateTimeRangeFormatProviderBase : IFormatProvider, ICustomFormatter {
        #region ICustomFormatter Members
        string ICustomFormatter.Format(string format, object arg, IFormatProvider formatProvider) {
            if(arg != null && arg is DateTimeRange)
                return FormatCore((DateTimeRange)arg);
            return string.Empty;
        }
        #endregion
        #region IFormatProvider Members
        object IFormatProvider.GetFormat(Type formatType) {
            return this;
        }
        #endregion
        /// <summary>
        /// Subclasses choose whether the text includes times of day or dates only.
        /// </summary>
        protected abstract string FormatCore(DateTimeRange range);
    }

	class DateTimeRangeFormatProviderWithTimeOfDay : DateTimeRangeFormatProviderBase {
		protected override string FormatCore(DateTimeRange range) {
			// Writes Start's date and time, then End's date and time.
			return string.Format("{0:MMMM d, yyyy}, from {0:hh: mm tt}, to {1:MMMM d, yyyy hh: mm tt}", range.Start, range.End);
		}
	}

	class DateTimeRangeFormatProviderWithDateOnly : DateTimeRangeFormatProviderBase {
		protected override string FormatCore(DateTimeRange range) {
			// Writes only the dates of Start and End.
			return string.Format("From {0:MMMM d, yyyy}, to {1:MMMM d, yyyy}", range.Start, range.End);
		}
	}
}
