using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace DevExpress.Xpf.Scheduling.Common {
	/// <summary>
	/// Between an appointment's resource ids and the value of its resources editor (a checked combo box over the
	/// scheduler's resources): the ids become the editor's list of checked values, and the editor's checked values
	/// (resources or ids) become a list of ids again.
	/// </summary>
	public class ResourcesEditValueConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if(!(value is IEnumerable ids) || value is string)
				return value == null ? new List<object>() : new List<object> { value };
			return new List<object>(Cast(ids));
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			List<object> ids = new List<object>();
			if(value is IEnumerable items && !(value is string)) {
				foreach(object item in items)
					ids.Add(item is ResourceItem resource ? resource.Id : item);
			} else if(value != null)
				ids.Add(value is ResourceItem resource ? resource.Id : value);
			return ids;
		}
		static IEnumerable<object> Cast(IEnumerable items) {
			foreach(object item in items)
				yield return item;
		}
	}
}
