using System;
using System.Linq;
using System.Reflection;

namespace SYVIRIO.Controllers
{
	/// <summary>
	/// Resolves a request for another version of an assembly that is already loaded (two parts
	/// built against different versions of one library) to the loaded one.
	/// </summary>
	public static class ConflictingAssemblyHandler
	{
		public static Assembly HandleConflictingAssembly(object sender, ResolveEventArgs args)
		{
			string name = new AssemblyName(args.Name).Name;
			return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.GetName().Name == name);
		}
	}
}
