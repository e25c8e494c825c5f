using System;
namespace MELRERO.Engines
{
    /// <summary>
    /// Lists supported operating systems.
    /// </summary>
    public enum OSType
    {
        /// <summary>The operating sytem is not known.</summary>
        Unknown = 0,
        /// <summary>IBM operating system: Advanced Interactive eXecutive, commonly refered to as AIX.</summary>
        Aix = 1,
        /// <summary>Hewlett-Packard operating system: Hewlett-Packard UniX, commonly referred to as HP-UX.</summary>
        Hpux = 2,
        /// <summary>Operating systems based on UNIX.</summary>
        Linux = 3,
        /// <summary>Apple Macintosh operating systems.</summary> 
        Mac = 4,
        /// <summary>Sun Microsystems operating system: Solaris Operating Environment, also referred to as Sun Solaris or Sun OS.</summary>    
        Solaris = 5,
        /// <summary>Microsoft Windows-based operating systems.</summary>    
        Windows = 6,
    }
}
