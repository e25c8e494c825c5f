#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using MELRERO.Core;
using MELRERO.Data.Properties;

#endregion

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>Provides a base for persistent managers.</summary>
    public abstract partial class PersistManagerBase
    {
        #region Constants/Fields

        /// <summary>
        /// Total number of tries, the first one included, so a command runs at most three times
        /// before the last SqlException is passed on translated.
        /// </summary>
        private const int MaxRetryAttempts = 3;

        /// <summary>
        /// One connection serves every command this manager runs. Each execute path points the
        /// command at its SqlConnection before running it.
        /// </summary>
        private readonly Connection _conn;

        /// <summary>
        /// The single command that is in flight for the Begin/End pairs and the async methods.
        /// Cancel reads it and the End methods complete it, so only one such operation may run per
        /// instance at a time. A second Begin call overwrites the first command before it is ended.
        /// </summary>
        private SqlCommand _executingAsyncCommand;

        /// <summary>Indicates whether it's necessary to check that one or several records were affected.</summary>
        private bool _mustAffectRows;

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// The connection is required and is stored as given. This class never disposes it.
        /// </summary>
        protected PersistManagerBase(Connection connection)
        {
            Argument.NotNull(connection, nameof(connection));

            _conn = connection;
        }

        #endregion

        #region Methods/Operators

        /// <summary>Begins populating a collection.</summary>
        /// <param name="command">The command.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        protected IAsyncResult BeginPopulateList(SqlCommand command, AsyncCallback callback, object state)
        {
            // SingleResult lets the provider drop any further result sets. SequentialAccess means
            // columns must be read in ordinal order, and Bind has to follow that rule.
            return BeginExecuteReader(
                command,
                CommandBehavior.SingleResult | CommandBehavior.SequentialAccess,
                callback,
                state);
        }

        /// <summary>Begins populating multiple records.</summary>
        /// <param name="command">The command.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        protected IAsyncResult BeginPopulateMultipleResult(SqlCommand command, AsyncCallback callback, object state)
        {
            // There is no SingleResult flag here because the matching End methods move through
            // several result sets with NextResult.
            return BeginExecuteReader(
                command,
                CommandBehavior.SequentialAccess,
                callback,
                state);
        }

        /// <summary>Begins populating multiple collections.</summary>
        /// <param name="command">The command.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        protected IAsyncResult BeginPopulateMultipleResultList(SqlCommand command, AsyncCallback callback, object state)
        {
            return BeginExecuteReader(
                command,
                CommandBehavior.SequentialAccess,
                callback,
                state);
        }

        /// <summary>Begins populating an object.</summary>
        /// <param name="command">The command.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        protected IAsyncResult BeginPopulateObject(SqlCommand command, AsyncCallback callback, object state)
        {
            // SingleRow allows the server to stop after the first row, so EndPopulateObject only
            // ever sees one.
            return BeginExecuteReader(
                command,
                CommandBehavior.SingleRow | CommandBehavior.SequentialAccess,
                callback,
                state);
        }

        /// <summary>Ends populating a collection.</summary>
        /// <typeparam name="TAccessor">
        ///     The type of the accessor used to encapsulate the returned resultset.
        /// </typeparam>
        /// <param name="asyncResult">The async result.</param>
        protected IList<TAccessor> EndPopulateList<TAccessor>(IAsyncResult asyncResult)
            where TAccessor : ReadOnlyAccessorBase, new()
        {
            // The reader is disposed before the list is returned, so every row has to be bound
            // while the loop runs. A SqlException thrown while reading is translated as well as
            // one thrown while ending the call.
            try
            {
                var result = new List<TAccessor>();
                using (var reader = EndExecuteReader(asyncResult))
                {
                    while (reader.Read())
                    {
                        var accessor = new TAccessor();
                        accessor.Bind(reader);
                        result.Add(accessor);
                    }
                }
                return result;
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Ends populating multiple records.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="asyncResult">The async result.</param>
        protected void EndPopulateMultipleResult<TAccessor1, TAccessor2>(
            out TAccessor1 result1,
            out TAccessor2 result2,
            IAsyncResult asyncResult)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = EndExecuteReader(asyncResult))
                {
                    // Each result set gives at most one record. Only its first row is bound and
                    // any extra rows are skipped when NextResult is called. An empty set gives
                    // null instead of an exception.
                    if (reader.Read())
                    {
                        result1 = new TAccessor1();
                        result1.Bind(reader);
                    }
                    else
                    {
                        result1 = null;
                    }

                    // A missing result set is an error and does not produce null. The number in
                    // the message is the 1-based position of the set that was expected, so 2 here
                    // means the second set.
                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                2));
                    }

                    if (reader.Read())
                    {
                        result2 = new TAccessor2();
                        result2.Bind(reader);
                    }
                    else
                    {
                        result2 = null;
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Ends populating multiple records.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="result3">The third encapsulated resultset.</param>
        /// <param name="asyncResult">The async result.</param>
        protected void EndPopulateMultipleResult<TAccessor1, TAccessor2, TAccessor3>(
            out TAccessor1 result1,
            out TAccessor2 result2,
            out TAccessor3 result3,
            IAsyncResult asyncResult)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = EndExecuteReader(asyncResult))
                {
                    if (reader.Read())
                    {
                        result1 = new TAccessor1();
                        result1.Bind(reader);
                    }
                    else
                    {
                        result1 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                2));
                    }

                    if (reader.Read())
                    {
                        result2 = new TAccessor2();
                        result2.Bind(reader);
                    }
                    else
                    {
                        result2 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                3));
                    }

                    if (reader.Read())
                    {
                        result3 = new TAccessor3();
                        result3.Bind(reader);
                    }
                    else
                    {
                        result3 = null;
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Ends populating multiple records.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor4">
        ///     The type of the accessor for the fourth resultset.
        /// </typeparam>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="result3">The third encapsulated resultset.</param>
        /// <param name="result4">The fourth encapsulated resultset.</param>
        /// <param name="asyncResult">The async result.</param>
        protected void EndPopulateMultipleResult<TAccessor1, TAccessor2, TAccessor3, TAccessor4>(
            out TAccessor1 result1,
            out TAccessor2 result2,
            out TAccessor3 result3,
            out TAccessor4 result4,
            IAsyncResult asyncResult)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
            where TAccessor4 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = EndExecuteReader(asyncResult))
                {
                    if (reader.Read())
                    {
                        result1 = new TAccessor1();
                        result1.Bind(reader);
                    }
                    else
                    {
                        result1 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                2));
                    }

                    if (reader.Read())
                    {
                        result2 = new TAccessor2();
                        result2.Bind(reader);
                    }
                    else
                    {
                        result2 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                3));
                    }

                    if (reader.Read())
                    {
                        result3 = new TAccessor3();
                        result3.Bind(reader);
                    }
                    else
                    {
                        result3 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                4));
                    }

                    if (reader.Read())
                    {
                        result4 = new TAccessor4();
                        result4.Bind(reader);
                    }
                    else
                    {
                        result4 = null;
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Ends populating multiple records.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor4">
        ///     The type of the accessor for the fourth resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor5">
        ///     The type of the accessor for the fifth resultset.
        /// </typeparam>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="result3">The third encapsulated resultset.</param>
        /// <param name="result4">The fourth encapsulated resultset.</param>
        /// <param name="result5">The fifth encapsulated resultset.</param>
        /// <param name="asyncResult">The async result.</param>
        protected void EndPopulateMultipleResult<TAccessor1, TAccessor2, TAccessor3, TAccessor4, TAccessor5>(
            out TAccessor1 result1,
            out TAccessor2 result2,
            out TAccessor3 result3,
            out TAccessor4 result4,
            out TAccessor5 result5,
            IAsyncResult asyncResult)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
            where TAccessor4 : ReadOnlyAccessorBase, new()
            where TAccessor5 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = EndExecuteReader(asyncResult))
                {
                    if (reader.Read())
                    {
                        result1 = new TAccessor1();
                        result1.Bind(reader);
                    }
                    else
                    {
                        result1 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                2));
                    }

                    if (reader.Read())
                    {
                        result2 = new TAccessor2();
                        result2.Bind(reader);
                    }
                    else
                    {
                        result2 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                3));
                    }

                    if (reader.Read())
                    {
                        result3 = new TAccessor3();
                        result3.Bind(reader);
                    }
                    else
                    {
                        result3 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                4));
                    }

                    if (reader.Read())
                    {
                        result4 = new TAccessor4();
                        result4.Bind(reader);
                    }
                    else
                    {
                        result4 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                5));
                    }

                    if (reader.Read())
                    {
                        result5 = new TAccessor5();
                        result5.Bind(reader);
                    }
                    else
                    {
                        result5 = null;
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Ends populating multiple collections.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="asyncResult">The async result.</param>
        protected void EndPopulateMultipleResultList<TAccessor1, TAccessor2>(
            out IList<TAccessor1> result1,
            out IList<TAccessor2> result2,
            IAsyncResult asyncResult)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = EndExecuteReader(asyncResult))
                {
                    // An empty result set gives an empty list, never null. Only a result set that
                    // is missing altogether throws.
                    result1 = new List<TAccessor1>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor1();
                        accessor.Bind(reader);
                        result1.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                2));
                    }

                    result2 = new List<TAccessor2>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor2();
                        accessor.Bind(reader);
                        result2.Add(accessor);
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Ends populating multiple collections.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="result3">The third encapsulated resultset.</param>
        /// <param name="asyncResult">The async result.</param>
        protected void EndPopulateMultipleResultList<TAccessor1, TAccessor2, TAccessor3>(
            out IList<TAccessor1> result1,
            out IList<TAccessor2> result2,
            out IList<TAccessor3> result3,
            IAsyncResult asyncResult)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = EndExecuteReader(asyncResult))
                {
                    result1 = new List<TAccessor1>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor1();
                        accessor.Bind(reader);
                        result1.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                2));
                    }

                    result2 = new List<TAccessor2>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor2();
                        accessor.Bind(reader);
                        result2.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                3));
                    }

                    result3 = new List<TAccessor3>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor3();
                        accessor.Bind(reader);
                        result3.Add(accessor);
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Ends populating multiple collections.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor4">
        ///     The type of the accessor for the fourth resultset.
        /// </typeparam>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="result3">The third encapsulated resultset.</param>
        /// <param name="result4">The fourth encapsulated resultset.</param>
        /// <param name="asyncResult">The async result.</param>
        protected void EndPopulateMultipleResultList<TAccessor1, TAccessor2, TAccessor3, TAccessor4>(
            out IList<TAccessor1> result1,
            out IList<TAccessor2> result2,
            out IList<TAccessor3> result3,
            out IList<TAccessor4> result4,
            IAsyncResult asyncResult)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
            where TAccessor4 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = EndExecuteReader(asyncResult))
                {
                    result1 = new List<TAccessor1>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor1();
                        accessor.Bind(reader);
                        result1.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                2));
                    }

                    result2 = new List<TAccessor2>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor2();
                        accessor.Bind(reader);
                        result2.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                3));
                    }

                    result3 = new List<TAccessor3>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor3();
                        accessor.Bind(reader);
                        result3.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Properties.Resources.ResultNNotPresent_1,
                                4));
                    }

                    result4 = new List<TAccessor4>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor4();
                        accessor.Bind(reader);
                        result4.Add(accessor);
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Populates an object.</summary>
        /// <typeparam name="TAccessor">
        ///     The type of the accessor used to encapsulate the returned resultset.
        /// </typeparam>
        /// <param name="asyncResult">The async result.</param>
        protected TAccessor EndPopulateObject<TAccessor>(IAsyncResult asyncResult)
            where TAccessor : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = EndExecuteReader(asyncResult))
                {
                    // No row gives null, so callers have to tell "not found" apart from an error
                    // by checking for null.
                    if (!reader.Read())
                    {
                        return null;
                    }

                    var accessor = new TAccessor();
                    accessor.Bind(reader);
                    return accessor;
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Populates a collection.</summary>
        /// <typeparam name="TAccessor">
        ///     The type of the accessor used to encapsulate the returned resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        protected IList<TAccessor> PopulateList<TAccessor>(SqlCommand command)
            where TAccessor : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = ExecuteReader(command, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
                {
                    var result = new List<TAccessor>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor();
                        accessor.Bind(reader);
                        result.Add(accessor);
                    }
                    return result;
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Populates multiple records.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        protected void PopulateMultipleResult<TAccessor1, TAccessor2>(
            SqlCommand command,
            out TAccessor1 result1,
            out TAccessor2 result2)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = ExecuteReader(command, CommandBehavior.SequentialAccess))
                {
                    if (reader.Read())
                    {
                        result1 = new TAccessor1();
                        result1.Bind(reader);
                    }
                    else
                    {
                        result1 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ResultNNotPresent_1,
                                2));
                    }

                    if (reader.Read())
                    {
                        result2 = new TAccessor2();
                        result2.Bind(reader);
                    }
                    else
                    {
                        result2 = null;
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Populates multiple records.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="result3">The third encapsulated resultset.</param>
        protected void PopulateMultipleResult<TAccessor1, TAccessor2, TAccessor3>(
            SqlCommand command,
            out TAccessor1 result1,
            out TAccessor2 result2,
            out TAccessor3 result3)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = ExecuteReader(command, CommandBehavior.SequentialAccess))
                {
                    if (reader.Read())
                    {
                        result1 = new TAccessor1();
                        result1.Bind(reader);
                    }
                    else
                    {
                        result1 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ResultNNotPresent_1,
                                2));
                    }

                    if (reader.Read())
                    {
                        result2 = new TAccessor2();
                        result2.Bind(reader);
                    }
                    else
                    {
                        result2 = null;
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ResultNNotPresent_1,
                                3));
                    }

                    if (reader.Read())
                    {
                        result3 = new TAccessor3();
                        result3.Bind(reader);
                    }
                    else
                    {
                        result3 = null;
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Populates multiple collections.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        protected void PopulateMultipleResultList<TAccessor1, TAccessor2>(
            SqlCommand command,
            out IList<TAccessor1> result1,
            out IList<TAccessor2> result2)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = ExecuteReader(command, CommandBehavior.SequentialAccess))
                {
                    result1 = new List<TAccessor1>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor1();
                        accessor.Bind(reader);
                        result1.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ResultNNotPresent_1,
                                2));
                    }

                    result2 = new List<TAccessor2>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor2();
                        accessor.Bind(reader);
                        result2.Add(accessor);
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Populates multiple collections.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="result3">The third encapsulated resultset.</param>
        protected void PopulateMultipleResultList<TAccessor1, TAccessor2, TAccessor3>(
            SqlCommand command,
            out IList<TAccessor1> result1,
            out IList<TAccessor2> result2,
            out IList<TAccessor3> result3)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = ExecuteReader(command, CommandBehavior.SequentialAccess))
                {
                    result1 = new List<TAccessor1>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor1();
                        accessor.Bind(reader);
                        result1.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ResultNNotPresent_1,
                                2));
                    }

                    result2 = new List<TAccessor2>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor2();
                        accessor.Bind(reader);
                        result2.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ResultNNotPresent_1,
                                3));
                    }

                    result3 = new List<TAccessor3>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor3();
                        accessor.Bind(reader);
                        result3.Add(accessor);
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Populates multiple collections.</summary>
        /// <typeparam name="TAccessor1">
        ///     The type of the accessor for the first resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor2">
        ///     The type of the accessor for the second resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor3">
        ///     The type of the accessor for the third resultset.
        /// </typeparam>
        /// <typeparam name="TAccessor4">
        ///     The type of the accessor for the fourth resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        /// <param name="result1">The first encapsulated resultset.</param>
        /// <param name="result2">The second encapsulated resultset.</param>
        /// <param name="result3">The third encapsulated resultset.</param>
        /// <param name="result4">The fourth encapsulated resultset.</param>
        protected void PopulateMultipleResultList<TAccessor1, TAccessor2, TAccessor3, TAccessor4>(
            SqlCommand command,
            out IList<TAccessor1> result1,
            out IList<TAccessor2> result2,
            out IList<TAccessor3> result3,
            out IList<TAccessor4> result4)
            where TAccessor1 : ReadOnlyAccessorBase, new()
            where TAccessor2 : ReadOnlyAccessorBase, new()
            where TAccessor3 : ReadOnlyAccessorBase, new()
            where TAccessor4 : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = ExecuteReader(command, CommandBehavior.SequentialAccess))
                {
                    result1 = new List<TAccessor1>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor1();
                        accessor.Bind(reader);
                        result1.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ResultNNotPresent_1,
                                2));
                    }

                    result2 = new List<TAccessor2>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor2();
                        accessor.Bind(reader);
                        result2.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ResultNNotPresent_1,
                                3));
                    }

                    result3 = new List<TAccessor3>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor3();
                        accessor.Bind(reader);
                        result3.Add(accessor);
                    }

                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.ResultNNotPresent_1,
                                4));
                    }

                    result4 = new List<TAccessor4>();
                    while (reader.Read())
                    {
                        var accessor = new TAccessor4();
                        accessor.Bind(reader);
                        result4.Add(accessor);
                    }
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Populates an object.</summary>
        /// <typeparam name="TAccessor">
        ///     The type of the accessor used to encapsulate the returned resultset.
        /// </typeparam>
        /// <param name="command">The command.</param>
        protected TAccessor PopulateObject<TAccessor>(SqlCommand command)
            where TAccessor : ReadOnlyAccessorBase, new()
        {
            try
            {
                using (var reader = ExecuteReader(command, CommandBehavior.SingleRow | CommandBehavior.SequentialAccess))
                {
                    if (!reader.Read())
                    {
                        return null;
                    }

                    var accessor = new TAccessor();
                    accessor.Bind(reader);
                    return accessor;
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Populates a read-only collection, where each record contains a single scalar value.</summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="command">The command.</param>
        protected IReadOnlyList<T> PopulateTList<T>(SqlCommand command)
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Execution
            try
            {
                // The same reader rules apply as for PopulateList: one result set, read in
                // sequence.
                var result = new List<T>();
                using (var reader = ExecuteReader(command, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess))
                {
                    while (reader.Read())
                    {
                        // Only column 0 of each row is read. GetFieldValue throws on DBNull unless
                        // T can hold it, so null values have to be kept out by the query.
                        result.Add(reader.GetFieldValue<T>(0));
                    }
                }
                return result;
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
        }

        /// <summary>Copies the data of the specified accessor collection to a destination SQL Server table.</summary>
        /// <typeparam name="TAccessor">
        ///     The type of the accessor used to encapsulate entity's fields.
        /// </typeparam>
        /// <param name="tableName">The name of the destination table on the server.</param>
        /// <param name="entities">The data source.</param>
        /// <param name="mapColumns">The action used to map columns between entity and destination.</param>
        protected void BulkInsert<TAccessor>(
            string tableName,
            IEnumerable<TAccessor> entities,
            Action<SqlBulkCopyColumnMappingCollection> mapColumns)
            where TAccessor : ReadOnlyAccessorBase, IDataRecord
        {
            // Arguments
            Argument.NotNullOrEmpty(tableName, nameof(tableName));
            Argument.NotNull(entities, nameof(entities));
            Argument.NotNull(mapColumns, nameof(mapColumns));

            // Execution
            using (var bulkCopy = new BulkCopy<TAccessor>(_conn, tableName, entities, mapColumns))
            {
                // BulkInsert is not routed through AttemptExecuteCommand, so a broken pooled
                // connection here gets no retry.
                bulkCopy.Copy();
            }
        }

        /// <summary>Sets the accessor's state to its previous value.</summary>
        /// <param name="accessor">The accessor.</param>
        protected static void PostInsertUpdate(AccessorBase accessor)
        {
            Argument.NotNull(accessor, nameof(accessor));

            // Clears the modification flags after a successful insert or update, so the next
            // ConstructUpdateSql call only writes fields changed from then on.
            accessor.ResetModifications();
        }

        /// <summary>Prepares an accessor to be inserted.</summary>
        /// <param name="accessor">The accessor.</param>
        protected static void PrepareInsert(MutableAccessorBase accessor)
        {
            Argument.NotNull(accessor, nameof(accessor));

            // Insertion is refused if any non-nullable field is unset. All offending field names
            // are collected into one comma-separated message, for example "A,B".
            string[] nonNullableFields = accessor.ValidateNullFields();
            if (nonNullableFields.Length != 0)
            {
                throw new InvalidObjectException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.NonNullableField_1,
                        string.Join(",", nonNullableFields)));
            }
        }

        /// <summary>Cancels the asynchronous operation in progress.</summary>
        public void Cancel()
        {
            // The field is copied to a local first so that an End method clearing it on another
            // thread cannot cause a null dereference between the check and the Cancel call.
            var command = _executingAsyncCommand;
            // Doing nothing when no async operation is in flight means Cancel can be called at any
            // time.
            if (command == null)
            {
                return;
            }

            try
            {
                command.Cancel();
            }
            catch (SqlException sqlEx)
            {
                throw ExceptionTranslator.TranslateSqlException(sqlEx);
            }
        }

        /// <summary>Begins executing a command.</summary>
        /// <param name="command">The command.</param>
        /// <param name="mustAffectRows">
        ///     Indicates whether at least one record must be affected.
        /// </param>
        /// <param name="callback">The action to be called once completed.</param>
        /// <param name="state">A user-defined state object.</param>
        protected IAsyncResult BeginExecuteNonQuery(SqlCommand command, bool mustAffectRows, AsyncCallback callback, object state)
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            // This flag is saved for EndExecuteNonQuery, because the Begin/End pattern gives it no
            // other way to get the caller's intent. It is shared per instance just like the
            // command.
            _mustAffectRows = mustAffectRows;
            try
            {
                // A retry only covers a failure to start the command. Errors that come back later
                // are raised by EndExecuteNonQuery.
                return AttemptExecuteCommand(() => command.BeginExecuteNonQuery(callback, state));
            }
            catch (Exception)
            {
                // On failure the field is cleared so that Cancel does not act on a command that
                // never started.
                _executingAsyncCommand = null;
                throw;
            }
        }

        /// <summary>Begins executing a command.</summary>
        /// <param name="command">The command.</param>
        /// <param name="commandBehavior">The command behavior.</param>
        /// <param name="callback">The action to be called once completed.</param>
        /// <param name="state">A user-defined state object.</param>
        protected IAsyncResult BeginExecuteReader(SqlCommand command, CommandBehavior commandBehavior, AsyncCallback callback, object state)
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            try
            {
                return AttemptExecuteCommand(() => command.BeginExecuteReader(callback, state, commandBehavior));
            }
            catch (Exception)
            {
                _executingAsyncCommand = null;
                throw;
            }
        }

        /// <summary>Begins executing a command.</summary>
        /// <param name="command">The command.</param>
        /// <param name="callback">The action to be called once completed.</param>
        /// <param name="state">A user-defined state object.</param>
        protected IAsyncResult BeginExecuteScalar(SqlCommand command, AsyncCallback callback, object state)
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Prepare
            PrepareAsyncCommand(command);

            // Execution
            _executingAsyncCommand = command;
            try
            {
                // This is run as a reader with SingleRow rather than BeginExecuteScalar, and
                // EndExecuteScalar reads column 0 of the first row itself.
                return AttemptExecuteCommand(() => command.BeginExecuteReader(callback, state, CommandBehavior.SingleRow));
            }
            catch (Exception)
            {
                _executingAsyncCommand = null;
                throw;
            }
        }

        /// <summary>
        ///     Completes an asynchronous operation begun with BeginExecuteNonQuery.
        /// </summary>
        /// <remarks>
        ///     If the command was compiled without the declaration of a return value, then 0 is returned. The value effectively returned
        ///     represents the value of the sum affected by INSERT, DELETE, UPDATE and SELECT statements as well as traditional SET operations.
        /// </remarks>
        /// <param name="asyncResult">The async result.</param>
        protected int EndExecuteNonQuery(IAsyncResult asyncResult)
        {
            try
            {
                // This depends on the command saved by the matching Begin call. Calling it without
                // one fails on the null field.
                var result = _executingAsyncCommand.EndExecuteNonQuery(asyncResult);
                // Zero rows counts as an error only when it was asked for at Begin. For a
                // versioned UPDATE that usually means the row changed or no longer exists.
                if (_mustAffectRows && result == 0)
                {
                    throw new NoRowsAffectedException(Properties.Resources.NoRowsAffected);
                }

                return result;
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
            finally
            {
                // The field is cleared in every case so that a later Cancel has no effect after
                // completion.
                _executingAsyncCommand = null;
            }
        }

        /// <summary>
        ///     Completes an asynchronous operation begun with BeginExecuteReader.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        protected SqlDataReader EndExecuteReader(IAsyncResult asyncResult)
        {
            try
            {
                // The reader is handed to the caller, who has to dispose it. The command field is
                // cleared even though the reader is still open.
                return _executingAsyncCommand.EndExecuteReader(asyncResult);
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>
        ///     Completes an asynchronous operation begun with BeginExecuteScalar.
        /// </summary>
        /// <param name="asyncResult">The async result.</param>
        protected object EndExecuteScalar(IAsyncResult asyncResult)
        {
            try
            {
                using (var reader = _executingAsyncCommand.EndExecuteReader(asyncResult))
                {
                    // No row, or a row with no columns, gives null. A database NULL is returned as
                    // DBNull.Value, not null.
                    if (!reader.Read() || reader.FieldCount <= 0)
                    {
                        return null;
                    }
                    return reader.GetValue(0);
                }
            }
            catch (SqlException sex)
            {
                throw ExceptionTranslator.TranslateSqlException(sex);
            }
            finally
            {
                _executingAsyncCommand = null;
            }
        }

        /// <summary>
        ///     Executes a Transact-SQL statement against the connection and returns the number
        ///     of rows affected.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="mustAffectRows">
        ///     Indicates whether at least one record must be affected.
        /// </param>
        /// <remarks>
        ///     If the command was compiled without the declaration of a return value, then 0 is returned. The value effectively returned
        ///     represents the value of the sum affected by INSERT, DELETE, UPDATE and SELECT statements as well as traditional SET operations.
        /// </remarks>
        /// <param name="canExecInTxn">
        ///     Indicates whether the command may run on a connection enlisted in a transaction.
        /// </param>
        protected int ExecuteNonQuery(SqlCommand command, bool mustAffectRows = false, bool canExecInTxn = true)
        {
            Argument.NotNull(command, nameof(command));
            if (!canExecInTxn && _conn.Enlisted)
            {
                throw new InvalidTransactionStateException(Properties.Resources.InvalidTransactionState, null);
            }

            // Synchronous commands keep their own CommandTimeout. Only the async path sets it to
            // infinite.
            command.Connection = _conn.SqlConnection;

            // Rows are counted after any retry, so the mustAffectRows check applies to the attempt
            // that succeeded.
            int result = AttemptExecuteCommand(command.ExecuteNonQuery);
            if (mustAffectRows && result == 0)
            {
                throw new NoRowsAffectedException(Properties.Resources.NoRowsAffected);
            }

            return result;
        }

        /// <summary>
        ///     Sends the command to the connection and builds a
        ///     SqlDataReader.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="commandBehavior">The command behavior.</param>
        protected SqlDataReader ExecuteReader(SqlCommand command, CommandBehavior commandBehavior)
        {
            // Arguments
            Argument.NotNull(command, nameof(command));

            // Execution
            command.Connection = _conn.SqlConnection;
            // The reader comes back open and the caller owns disposing it. Only opening it is
            // retried, not reading its rows.
            return AttemptExecuteCommand(() => command.ExecuteReader(commandBehavior));
        }

        /// <summary>
        ///     Executes the query, and returns the first column of
        ///     the first row in the resultset returned by the query.
        /// </summary>
        /// <param name="command">The command.</param>
        protected object ExecuteScalar(SqlCommand command)
        {
            Argument.NotNull(command, nameof(command));

            command.Connection = _conn.SqlConnection;
            // ExecuteScalar returns null when there are no rows and DBNull.Value for a database
            // NULL.
            return AttemptExecuteCommand(command.ExecuteScalar);
        }

        /// <summary>
        ///     Adds optimizer hints to a specified sql statement, if the statement to be improved
        ///     represents a compiled sql query.
        /// </summary>
        protected static string ApplyTableHints(string originalSql, TableHints hints)
        {
            // The hints go in before the first " WHERE " found by case-sensitive ordinal search,
            // or at the end when there is none. For example "SELECT a FROM T WHERE x=1" with
            // NoLock becomes "SELECT a FROM T WITH (NoLock) WHERE x=1". The enum's ToString text
            // is used as the hint list, so a flags combination shows up as comma-separated names.
            Argument.NotNull(originalSql, nameof(originalSql));

            // Any hints?
            if (hints == TableHints.None)
            {
                // No hints, therefore return the original statement
                return originalSql;
            }
            else
            {
                // Apply the hints
                int insertPosition = originalSql.IndexOf(" WHERE ", StringComparison.Ordinal);
                // A lower-case "where", or a WHERE inside a subquery that comes first, changes
                // where the hints land.
                return originalSql.Insert(
                    insertPosition == -1 ? originalSql.Length : insertPosition,
                    string.Format(CultureInfo.InvariantCulture, " WITH ({0})", hints));
            }
        }

        /// <summary>Construct sql for update command.</summary>
        /// <param name="accessor">
        ///     Entity's accessor.
        /// </param>
        /// <param name="tableName">
        ///     Complies a sql that updates a record in this table.
        /// </param>
        /// <param name="keyNames">
        ///     Column names of the primary keys of this table.
        /// </param>
        /// <param name="columnNames">
        ///     Column names to compile in the update sql.
        /// </param>
        protected static string ConstructUpdateSql(AccessorBase accessor, string tableName, string[] keyNames, string[] columnNames)
        {
            // -1 means there is no rowversion column, so no concurrency check and no OUTPUT
            // clause.
            return ConstructUpdateSql(accessor, tableName, keyNames, columnNames, -1);
        }

        /// <summary>Construct sql for update command.</summary>
        /// <param name="accessor">
        ///     Entity's accessor.
        /// </param>
        /// <param name="tableName">
        ///     Complies a sql that updates a record in this table.
        /// </param>
        /// <param name="keyNames">
        ///     Column names of the primary keys of this table.
        /// </param>
        /// <param name="columnNames">
        ///     Column names to compile in the update sql.
        /// </param>
        /// <param name="rowVersionColumnIndex">
        ///     If the table has a rowversion column to user for concurrency checks, indicate the column index.
        /// </param>
        protected static string ConstructUpdateSql(AccessorBase accessor, string tableName, string[] keyNames, string[] columnNames, int rowVersionColumnIndex)
        {
            // Arguments
            Argument.NotNull(accessor, nameof(accessor));
            // Accessor field ordinals are taken as the keys first and then the columns in order.
            // Column i is field keyNames.Length + i, and rowVersionColumnIndex uses that same
            // combined numbering.
            Argument.NotNullOrEmpty(tableName, nameof(tableName));
            Argument.NotNull(keyNames, nameof(keyNames));
            Argument.NotNull(columnNames, nameof(columnNames));

            // Internals
            var sql = new StringBuilder(256);

            if (rowVersionColumnIndex > -1)
            {
                // The table variable holds the new rowversion from OUTPUT. It is copied back into
                // the parameter after the UPDATE, so the parameter has to be set up as an output
                // parameter to receive it.
                sql.Append("DECLARE @t TABLE(v binary(8));");
            }
            sql.Append("UPDATE ");
            sql.Append(tableName);
            sql.Append(" SET");

            // Fields
            bool first = true;
            // Key columns are never written in SET. Only non-key fields are looked at, and a
            // parameter is named after its column. For example column Name becomes [Name]=@pName.
            for (int i = 0; i < columnNames.Length; i++)
            {
                // Only modified fields, skipping the rowversion column
                if (keyNames.Length + i != rowVersionColumnIndex && accessor.GetFieldModified(keyNames.Length + i))
                {
                    // Column names go straight into the SQL inside brackets with no escaping. They
                    // are expected to come from code and not from input.
                    sql.AppendFormat(CultureInfo.InvariantCulture, "{0}[{1}]=@p{1}", first ? ' ' : ',', columnNames[i]);
                    first = false;
                }
            }

            // No fields modified
            if (first)
            {
                // An UPDATE with an empty SET would be invalid SQL, so it is reported here with a
                // specific exception.
                throw new NoFieldsModifiedException(Properties.Resources.NoFieldsModified);
            }

            if (rowVersionColumnIndex > -1)
            {
                // Insert return the RowVersion into a variable
                sql.AppendFormat(CultureInfo.InvariantCulture, " OUTPUT INSERTED.[{0}] INTO @t", columnNames[rowVersionColumnIndex - keyNames.Length]);
            }

            // Where clause
            sql.Append(" WHERE");
            // Keys are joined with AND, and their parameters follow the same @p plus name rule as
            // the SET list.
            first = true;
            foreach (string keyColumn in keyNames)
            {
                sql.AppendFormat(CultureInfo.InvariantCulture, "{0}[{1}]=@p{1}", first ? " " : " AND ", keyColumn);
                first = false;
            }

            if (rowVersionColumnIndex > -1)
            {
                // Concurrency check for the RowVersion column
                sql.AppendFormat(CultureInfo.InvariantCulture, " AND [{0}]=@p{0};SELECT @p{0}=v FROM @t;", columnNames[rowVersionColumnIndex - keyNames.Length]);
            }

            return sql.ToString();
        }

        /// <summary>
        /// Retries only while the connection is not enlisted and is found Closed after the failure,
        /// which points to a broken pooled connection. Any other SqlException is translated and
        /// thrown on the first try.
        /// </summary>
        private T AttemptExecuteCommand<T>(Func<T> command)
        {
            // Execution
            SqlException retriableException = null;
            for (int attemptCount = 0; attemptCount < MaxRetryAttempts; ++attemptCount)
            {
                try
                {
                    // On a retry, attempt to reopen the connection if it is not open
                    if (attemptCount > 0 && _conn.SqlConnection.State != ConnectionState.Open)
                    {
                        // The connection is opened again before a retry, because the failed
                        // attempt left it closed. The first attempt expects the caller to have
                        // opened it already.
                        Connection.Open(_conn.SqlConnection);
                    }

                    return command();
                }
                catch (InvalidOperationException ioex)
                {
                    // InvalidOperationException is never retried. When the connection is enlisted
                    // in a transaction it is reported as a broken transaction state.
                    if (_conn.Enlisted)
                    {
                        throw new InvalidTransactionStateException(Resources.InvalidTransactionState, ioex);
                    }

                    throw new DbAccessLayerException(ioex.Message, ioex);
                }
                catch (SqlException sqlEx)
                {
                    // If the connection is enlisted, then the connection broke and the retries cannot be recovered.
                    // Otherwise, if the connection was closed, loop again, which will attempt to open the connection.
                    // Otherwise, rethrow
                    if (_conn.Enlisted)
                    {
                        // Inside a transaction, reopening would leave the transaction, so the
                        // first error is final.
                        throw ExceptionTranslator.TranslateSqlException(sqlEx);
                    }

                    retriableException = sqlEx;
                    // The last attempt never continues, so the translated throw below this check
                    // is what normally ends the retries. Example: attempts 0 and 1 may retry, and
                    // attempt 2 throws.
                    if ((attemptCount < (MaxRetryAttempts - 1) && _conn.SqlConnection.State == ConnectionState.Closed))
                    {
                        Trace.Out().Warning(
                            "Attempting to recover from a broken connection in the database connection pool. " +
                            "Attempt: {0}, connection state: {1}, error: {2}.",
                            attemptCount + 1,
                            _conn.SqlConnection.State,
                            sqlEx);
                        continue;
                    }

                    throw ExceptionTranslator.TranslateSqlException(sqlEx);
                }
            }

            // All allowed retries are done
            throw ExceptionTranslator.TranslateSqlException(retriableException);
        }
        #endregion

    }
}
