using System.Resources;
using System.Reflection;
using System.Runtime.CompilerServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("ST.Wsus.Publisher.dll")]
[assembly: AssemblyDescription("Calvavex Wsus Publisher")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Quamenia Inc.")]
[assembly: AssemblyProduct("Calvavex Tools and Engines")]
[assembly: AssemblyCopyright("Copyright 2025 (C) Quamenia Inc.  All rights reserved.")]
[assembly: AssemblyTrademark("Quamenia")]
[assembly: AssemblyCulture("")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("2.4.0.0")]

[assembly: NeutralResourcesLanguageAttribute("en-US")]
[assembly: InternalsVisibleTo("Wsus.Publisher.Tests")]
#if DEBUG
[assembly: InternalsVisibleTo("AutoPackageScriptingTests")]
#endif
[assembly: InternalsVisibleTo("SYVIRIO.Controllers")]
