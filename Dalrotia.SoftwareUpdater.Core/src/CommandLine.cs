/*
 * Splits a command-line string into Command and Parameters using the Windows CommandLineToArgvW
 * rules for quotes and backslashes, and rejoins the parameters on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dalrotia.SoftwareUpdater.Core
{
    public class CommandLine
    {
        public CommandLine(string commandLineString)
        {
            // For app.exe /q "C:\My Dir" the tokens are app.exe, /q and C:\My Dir, with the quotes
            // stripped.
            var tokens = CommandLineToArgs(commandLineString);

            // Split into command and parameters
            Command = tokens.Length > 0 ? tokens[0] : string.Empty;
            // With no tokens, Take(-1) yields nothing, so Parameters is an empty list rather than
            // null.
            Parameters = tokens
                .Skip(1)
                .Take(tokens.Length - 1)
                .ToList();
        }

        /// <summary>
        /// The two parts are rejoined and parsed again, so a command containing spaces must already
        /// be quoted by the caller.
        /// </summary>
        public CommandLine(string command, string parameters) 
            : this(command + " " + parameters)
        { }

        public string Command { get; private set; }
        public List<string> Parameters { get; private set; }

        /// <summary>
        /// Stripped quotes are not restored, so parsing this string again splits any parameter that
        /// contained a space.
        /// </summary>
        public string ParameterString
        {
            get
            {
                // Joins the parameters with single spaces; an empty list gives an empty string.
                return string.Join(" ", Parameters);
            }
        }

        private static string[] CommandLineToArgs(string commandLine)
        {
            // Null or empty input yields no tokens without calling into shell32.
            if (String.IsNullOrEmpty(commandLine))
            {
                return new string[] { };
            }

            // Leverage the CommandLineToArgvW Win32 function, returns array of command line arguments
            int argc;
            var untypedArgv = NativeMethods.CommandLineToArgvW(commandLine, out argc);
            if (untypedArgv == IntPtr.Zero)
            {
                return new string[] { };
            }

            try
            {
                var args = new string[argc];
                for (var i = 0; i < args.Length; i++)
                {
                    var pStr = Marshal.ReadIntPtr(untypedArgv, i * IntPtr.Size);
                    args[i] = Marshal.PtrToStringUni(pStr);
                }

                return args;
            }
            finally
            {
                // The whole native block is released in one call, after every string has been
                // copied into managed memory.
                Marshal.FreeHGlobal(untypedArgv);
            }
        }

        private static class NativeMethods
        {
            [DllImport("shell32.dll", SetLastError = true, EntryPoint = "CommandLineToArgvW")]
            public static extern IntPtr CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string lpCmdLine, out int pNumArgs);
        }
    }
}
