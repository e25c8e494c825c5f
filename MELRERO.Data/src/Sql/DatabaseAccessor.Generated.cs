using System;
using System.CodeDom.Compiler;
using System.Data.SqlClient;
using MELRERO.Data.DbAccessLayer;

namespace MELRERO.Data.Sql
{
    [GeneratedCode(@"DbalGenerator", "2.19.34467.0")]
    internal sealed class DatabaseAccessor : ReadOnlyAccessorBase
    {
        private const int NameColumnIndex = 0;

        internal DataCapsule _data;

        internal string Name
        {
            get { return _data.Name; }
        }
        
        /// <summary>
        /// Binds data from the specified data reader to the current object.
        /// </summary>
        protected internal override void Bind(SqlDataReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            _data.Name = reader.GetString(NameColumnIndex);
        }

        internal struct DataCapsule
        {
            internal string Name;
        }
    }
}
