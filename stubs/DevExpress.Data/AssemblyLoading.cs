// Stand-in for DevExpress.Data's assembly loaders (DevExpress.Utils.AssemblyHelper, DevExpress.Data.Utils.Helpers;
// outside code that no registry serves), written from 014's print helper, which loads the report assemblies by
// name: an assembly already loaded, else one that loads by that name, else null.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DevExpress.Utils {
	public static class AssemblyHelper {
		/// <summary>The loaded assembly of that simple name, else the one that loads by it; null where none does.</summary>
		public static Assembly LoadDXAssembly(string assemblyName) {
			Assembly loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
			return loaded ?? Data.Utils.Helpers.TryLoad(() => Assembly.Load(assemblyName));
		}
	}
}

namespace DevExpress.Data.Utils {
	public static class Helpers {
		/// <summary>The assembly of a partial name (a simple name, with or without version); null where it does not load.</summary>
		public static Assembly LoadWithPartialName(string partialName) {
#pragma warning disable 618
			return TryLoad(() => Assembly.LoadWithPartialName(partialName));
#pragma warning restore 618
		}
		internal static Assembly TryLoad(Func<Assembly> load) {
			try { return load(); } catch(FileNotFoundException) { return null; } catch(FileLoadException) { return null; } catch(BadImageFormatException) { return null; }
		}
	}
}
