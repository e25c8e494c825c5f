// Stand-in for DevExpress.Xpf.Core.Native's template helper (DevExpress WPF, outside code that no registry serves),
// written from 014's callers.
using System.Windows;

namespace DevExpress.Xpf.Core.Native {
	public static class TemplateHelper {
		/// <summary>The root of a new copy of the template's content, when it is a T; null without a template.</summary>
		public static T LoadFromTemplate<T>(DataTemplate template) where T : class {
			return template?.LoadContent() as T;
		}
	}
}
