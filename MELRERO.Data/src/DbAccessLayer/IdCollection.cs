/*
 * Turns sequences of int, long or Guid values into arrays of one-column SqlDataRecord rows, passed
 * to the SqlDataRecordCollection base constructor. Each class shares one static SqlMetaData for
 * its column and builds a fresh record for every value.
 */
using System.Data;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;
using System.Linq;

namespace MELRERO.Data.DbAccessLayer
{
    public sealed class IdCollection : SqlDataRecordCollection
    {
        private static readonly SqlMetaData _metadata =
            new SqlMetaData("Id", SqlDbType.Int);

        public IdCollection(IEnumerable<int> ids)
            : base(ids.Select(id =>
            {
                // ToArray enumerates ids once, eagerly, inside the constructor call; an empty
                // sequence yields an empty array, and a null one throws from Select.
                var record = new SqlDataRecord(_metadata);
                record.SetInt32(0, id);
                return record;
            }).ToArray())
        {
        }
    }

    public sealed class LongIdCollection : SqlDataRecordCollection
    {
        private static readonly SqlMetaData _metadata =
            new SqlMetaData("Id", SqlDbType.BigInt);

        public LongIdCollection(IEnumerable<long> ids)
            : base(ids.Select(id =>
            {
                var record = new SqlDataRecord(_metadata);
                record.SetInt64(0, id);
                return record;
            }).ToArray())
        {
        }
    }

    public sealed class UidCollection : SqlDataRecordCollection
    {
        /// <summary>
        /// The column is named Uid here, unlike the Id column of the two integer collections.
        /// </summary>
        private static readonly SqlMetaData _metadata =
            new SqlMetaData("Uid", SqlDbType.UniqueIdentifier);

        public UidCollection(IEnumerable<System.Guid> ids)
            : base(ids.Select(id =>
            {
                var record = new SqlDataRecord(_metadata);
                record.SetGuid(0, id);
                return record;
            }).ToArray())
        {
        }
    }
}
