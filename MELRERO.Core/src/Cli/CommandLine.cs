using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace MELRERO.Core.Cli
{
	/// <summary>
	/// Provides methods for working with a command-line.
	/// </summary>
	/// <remarks>
	/// Command-line can be an arbitrary <see langword="string"/> or the environment command-line
	/// obtained from <see cref="System.Environment.GetCommandLineArgs()"/>.
	/// </remarks>
	public static class CommandLine
	{
		/// <summary>
		/// Breaks the specified command-line into a list of a each command-line argument.
		/// </summary>
		/// <param name="commandLine">The command-line to parse.</param>
		public static string[] ToArgs(
			string commandLine)
		{
			MELRERO.Core.Argument.NotNull(commandLine, "commandLine");

			// An empty string returns no arguments, whereas CommandLineToArgvW would return the
			// program path.
			if (commandLine.Length == 0)
				return new string[0];

			IntPtr ptrToArgsArray = NativeMethods.CommandLineToArgvW(commandLine, out int argNum);

			if (ptrToArgsArray == IntPtr.Zero)
				throw new Win32Exception(Marshal.GetLastWin32Error());

			try
			{
				string[] args = new string[argNum];
				for (int idx = 0; idx < argNum; idx++)
					args[idx] = Marshal.PtrToStringUni(Marshal.ReadIntPtr(ptrToArgsArray, idx*IntPtr.Size));

				return args;
			}
			finally
			{
				// The block from CommandLineToArgvW must be freed with LocalFree, even if copying
				// fails.
				NativeMethods.LocalFree(ptrToArgsArray);
			}
		}
	}
}
