using System;
using System.Management;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// This class provides metadata on a setting.
    /// </summary>
    public sealed class SettingsMetadata
    {
        #region Methods

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        /// <param name="name">setting name</param>
        /// <param name="clrType">setting CLR type</param>
        public SettingsMetadata(string name, Type clrType)
        {
            // No validation is done on either argument; a null type reaches the CimType getter and
            // falls through to the exception.
            _name = name;
            _clrType = clrType;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the CIM type corresponding to the CLR type of this setting.
        /// </summary>
        public CimType CimType
        {
            get
            {
                // Only string, bool and int are mapped; any other CLR type given to the
                // constructor is accepted there but throws here on first read, so the check is
                // deferred until the CIM type is needed.
                if (_clrType == typeof(String))
                    return CimType.String;
                else if (_clrType == typeof(bool))
                    return CimType.Boolean;
                else if (_clrType == typeof(int))
                    return CimType.SInt32;
                else
                    throw new InvalidOperationException(Resources.UnrecognizedClrType);
            }
        }

        /// <summary>
        /// Gets the setting name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        #endregion

        #region Fields

        private readonly Type _clrType;
        private readonly string _name;

        #endregion
    }
}
