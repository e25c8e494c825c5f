/*
 * Returns the product name from the main window's assembly, or else the entry assembly's simple
 * name, or else an empty string; exceptions from either lookup are swallowed.
 */
using System.Reflection;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class XpfSchedulerUtils {
		public static string GetApplicationName() {
			string result = string.Empty;
			try {
				if (Application.Current != null && Application.Current.MainWindow != null) {
					object[] attributes = Application.Current.MainWindow.GetType().Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true);
					if (attributes.Length > 0) {
						result = (attributes[0] as AssemblyProductAttribute).Product;
					}
				}
			} catch { }
			if (result.Length == 0) {
				try {
					Assembly assembly = Assembly.GetEntryAssembly();
					if (assembly != null) {
						result = assembly.GetName().Name;
					}
				} catch { }
			}
			return result;
		}
	}
}
