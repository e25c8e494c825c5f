/*
 * Lets XAML create a TypeComparationConverter inline; each evaluation returns a new instance.
 */
using System;
using System.Windows.Markup;

namespace DevExpress.Xpf.Scheduling.Common {
	public class TypeComparationConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new TypeComparationConverter();
		}
	}
}
