/*
 * Defines a configuration section holding a command timeout and two connection strings. Each
 * property reads and writes through the base indexer, keyed by a static ConfigurationProperty
 * object, and the Properties override registers all three so the configuration system can load,
 * validate and save them.
 */
using System;
using System.Configuration;

namespace MELRERO.Data.Configuration
{
	public sealed class STDataSection : ConfigurationSection
	{
		#region Fields

		/// <summary>
		/// The timeout defaults to 60 when the attribute is absent, and the IntegerValidator
		/// rejects any negative value.
		/// </summary>
		private static readonly ConfigurationProperty _propCommandTimeout
			= new ConfigurationProperty("commandTimeout", typeof(Int32), 60, null,
			new IntegerValidator(0, int.MaxValue), ConfigurationPropertyOptions.None);

		/// <summary>
		/// StringValidator(1) sets a minimum length of one character.
		/// </summary>
		private static readonly ConfigurationProperty _propServiceConnection
			= new ConfigurationProperty("serviceConnection", typeof(String), null, null,
			new StringValidator(1), ConfigurationPropertyOptions.None);

		private static readonly ConfigurationProperty _propUserConnection
			= new ConfigurationProperty("userConnection", typeof(String), null, null,
			new StringValidator(1), ConfigurationPropertyOptions.None);

		#endregion

		#region Properties

		public Int32 CommandTimeout
		{
			get { return (Int32)this[_propCommandTimeout]; }
			set { this[_propCommandTimeout] = value; }
		}

		public String ServiceConnection
		{
			get { return (String)this[_propServiceConnection]; }
			set { this[_propServiceConnection] = value; }
		}

		public String UserConnection
		{
			get { return (String)this[_propUserConnection]; }
			set { this[_propUserConnection] = value; }
		}

		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				// A new collection is built on each access, but it always holds the same three
				// static property objects.
				var result = new ConfigurationPropertyCollection();
				result.Add(_propCommandTimeout);
				result.Add(_propUserConnection);
				result.Add(_propServiceConnection);

				return result;
			}
		}

		#endregion
	}
}
