// Stand-in for SQL Server under EF6: runs EF's command trees as they are over the stored rows. Queries: scan,
// filter, project, sort, limit, count, is-empty (exists), element, case, cast, comparisons with
// SQL's NULL logic, and/or/not, is-null, in, parameters, constants. Changes: insert, update and delete by
// predicate, with the counts of changed rows that EF checks.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace SqlServer.StandIn
{
    internal sealed class TreeEvaluator
    {
        private readonly Catalog _catalog;
        private readonly Func<string, object> _parameter;

        internal TreeEvaluator(Catalog catalog, Func<string, object> parameter)
        {
            _catalog = catalog;
            _parameter = parameter;
        }

        internal Result Execute(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    return ToResult(query.Query.ResultType, (IEnumerable<object>)Eval(query.Query, null));
                case DbInsertCommandTree insert:
                {
                    // The insert returns no rows even when the tree has a Returning clause, and
                    // updates below ignore it too, so no store-generated value such as an identity
                    // reaches EF; SQL Server's provider reads such values back.
                    TableOf(insert.Target).Insert(insert.SetClauses.Cast<DbSetClause>().ToDictionary(c => ((DbPropertyExpression)c.Property).Property.Name, c => Eval(c.Value, null)));
                    return new Result { RecordsAffected = 1 };
                }
                case DbUpdateCommandTree update:
                {
                    Table table = TableOf(update.Target);
                    List<object[]> rows = Matching(table, update.Target, update.Predicate);
                    foreach (object[] row in rows)
                    {
                        Env env = new Env(update.Target.VariableName, table.ToRecord(row), null);
                        var changes = update.SetClauses.Cast<DbSetClause>().Select(c => (Index: table.IndexOf(((DbPropertyExpression)c.Property).Property.Name), Value: Eval(c.Value, env))).ToList();
                        foreach (var (index, value) in changes)
                            row[index] = Values.Coerce(value, table.Columns[index].ClrType);
                    }

                    return new Result { RecordsAffected = rows.Count };
                }
                case DbDeleteCommandTree delete:
                {
                    Table table = TableOf(delete.Target);
                    List<object[]> rows = Matching(table, delete.Target, delete.Predicate);
                    // Rows are removed without any foreign key check, where SQL Server refuses to
                    // delete a row that another table references.
                    table.Rows.RemoveAll(rows.Contains);
                    return new Result { RecordsAffected = rows.Count };
                }
                default:
                    throw new NotSupportedException("The SQL Server stand-in does not run " + tree.GetType().Name + ".");
            }
        }

        private Table TableOf(DbExpressionBinding target) => _catalog.Get(TableName(((DbScanExpression)target.Expression).Target));

        internal static string TableName(EntitySetBase set) => Catalog.Qualify(new[] { set.Schema ?? "dbo", set.Table ?? set.Name });

        private List<object[]> Matching(Table table, DbExpressionBinding target, DbExpression predicate) =>
            table.Rows.Where(row => predicate == null || Eval(predicate, new Env(target.VariableName, table.ToRecord(row), null)) is true).ToList();

        /// <summary>A query's rows as a reader gives them: the columns of its row type, in their order.</summary>
        private static Result ToResult(TypeUsage collectionType, IEnumerable<object> items)
        {
            EdmType element = ((CollectionType)collectionType.EdmType).TypeUsage.EdmType;
            var result = new Result();
            if (element is RowType row)
            {
                result.Names = row.Properties.Select(p => p.Name).ToArray();
                result.Types = row.Properties.Select(p => ClrType(p.TypeUsage)).ToArray();
                result.Rows = items.Select(item => result.Names.Select(name => ((Dictionary<string, object>)item)[name]).ToArray()).ToList();
            }
            else
            {
                result.Names = new[] { "C1" };
                result.Types = new[] { ClrType(((CollectionType)collectionType.EdmType).TypeUsage) };
                result.Rows = items.Select(item => new[] { item }).ToList();
            }

            return result;
        }

        private static Type ClrType(TypeUsage type) => type.EdmType is PrimitiveType primitive ? primitive.ClrEquivalentType : typeof(object);

        private object Eval(DbExpression expression, Env env)
        {
            switch (expression)
            {
                case DbConstantExpression constant:
                    return constant.Value;
                case DbNullExpression _:
                    return null;
                case DbParameterReferenceExpression parameter:
                    return _parameter(parameter.ParameterName);
                case DbVariableReferenceExpression variable:
                    return env.Get(variable.VariableName);
                case DbPropertyExpression property:
                    return Eval(property.Instance, env) is Dictionary<string, object> record ? record[property.Property.Name] : null;
                case DbScanExpression scan:
                {
                    Table table = _catalog.Get(TableName(scan.Target));
                    return table.Rows.Select(row => (object)table.ToRecord(row)).ToList();
                }
                case DbFilterExpression filter:
                    return Bind(filter.Input, env).Where(item => Eval(filter.Predicate, item.Env) is true).Select(item => item.Value).ToList();
                case DbProjectExpression project:
                    return Bind(project.Input, env).Select(item => Eval(project.Projection, item.Env)).ToList();
                case DbSortExpression sort:
                    return Sort(Bind(sort.Input, env), sort.SortOrder).ToList();
                case DbLimitExpression limit:
                    // WithTies is ignored, so exactly the first n items are kept, where SQL
                    // Server's TOP WITH TIES also keeps rows that tie with the last one.
                    return Items(limit.Argument, env).Take(Convert.ToInt32(Eval(limit.Limit, env))).ToList();
                case DbGroupByExpression groupBy:
                    return GroupBy(groupBy, env);
                case DbElementExpression element:
                {
                    object first = Items(element.Argument, env).FirstOrDefault();
                    return element.ResultType.EdmType is PrimitiveType && first is Dictionary<string, object> single ? single.Values.First() : first;
                }

                case DbIsEmptyExpression isEmpty:
                    return !Items(isEmpty.Argument, env).Any();
                case DbNewInstanceExpression newInstance:
                    if (newInstance.ResultType.EdmType is CollectionType)
                        return newInstance.Arguments.Select(argument => Eval(argument, env)).ToList();
                    return ((StructuralType)newInstance.ResultType.EdmType).Members.Zip(newInstance.Arguments, (member, argument) => (member.Name, Value: Eval(argument, env)))
                        .ToDictionary(pair => pair.Name, pair => pair.Value, StringComparer.OrdinalIgnoreCase);
                case DbCaseExpression choice:
                    for (int i = 0; i < choice.When.Count; i++)
                    {
                        if (Eval(choice.When[i], env) is true)
                            return Eval(choice.Then[i], env);
                    }

                    return Eval(choice.Else, env);
                case DbCastExpression cast:
                    return Values.Coerce(Eval(cast.Argument, env), ClrType(cast.ResultType));
                case DbComparisonExpression comparison:
                {
                    int? order = Values.Compare(Eval(comparison.Left, env), Eval(comparison.Right, env));
                    if (order == null)
                        return null;
                    switch (comparison.ExpressionKind)
                    {
                        case DbExpressionKind.Equals: return order == 0;
                        case DbExpressionKind.NotEquals: return order != 0;
                        case DbExpressionKind.LessThan: return order < 0;
                        case DbExpressionKind.LessThanOrEquals: return order <= 0;
                        case DbExpressionKind.GreaterThan: return order > 0;
                        default: return order >= 0;
                    }
                }

                case DbAndExpression and:
                    return And(Eval(and.Left, env), Eval(and.Right, env));
                case DbOrExpression or:
                    return Not(And(Not(Eval(or.Left, env)), Not(Eval(or.Right, env))));
                case DbNotExpression not:
                    return Not(Eval(not.Argument, env));
                case DbIsNullExpression isNull:
                    return Eval(isNull.Argument, env) == null;
                case DbInExpression inList:
                {
                    object item = Eval(inList.Item, env);
                    List<object> list = inList.List.Select(e => Eval(e, env)).ToList();
                    return list.Any(value => Values.Compare(item, value) == 0) ? true : item == null || list.Contains(null) ? (object)null : false;
                }

                default:
                    // Skip, LIKE, arithmetic, function calls, joins and apply throw here, where
                    // SQL Server runs them.
                    throw new NotSupportedException("The SQL Server stand-in does not run " + expression.ExpressionKind + " expressions.");
            }
        }

        internal static object And(object left, object right) =>
            left is false || right is false ? false : left is true && right is true ? (object)true : null;

        internal static object Not(object value) => value is bool flag ? !flag : (object)null;

        private List<object> Items(DbExpression collection, Env env) => (List<object>)Eval(collection, env);

        private IEnumerable<(object Value, Env Env)> Bind(DbExpressionBinding binding, Env env) =>
            Items(binding.Expression, env).Select(item => (item, new Env(binding.VariableName, item, env)));

        private IEnumerable<object> Sort(IEnumerable<(object Value, Env Env)> items, IList<DbSortClause> order)
        {
            var keyed = items.Select(item => (item.Value, Keys: order.Select(clause => Eval(clause.Expression, item.Env)).ToArray())).ToList();
            return keyed.OrderBy(item => item.Keys, Comparer<object[]>.Create((a, b) =>
            {
                for (int i = 0; i < order.Count; i++)
                {
                    int c = a[i] == null ? (b[i] == null ? 0 : -1) : b[i] == null ? 1 : Values.Compare(a[i], b[i]).Value;
                    if (c != 0)
                        return order[i].Ascending ? c : -c;
                }

                return 0;
            })).Select(item => item.Value);
        }

        /// <summary>Aggregates over the whole input, as EF's Count() and Any() without a key ask.</summary>
        private object GroupBy(DbGroupByExpression groupBy, Env env)
        {
            if (groupBy.Keys.Count > 0)
                throw new NotSupportedException("The SQL Server stand-in does not run GROUP BY with keys.");
            DbGroupExpressionBinding input = groupBy.Input;
            List<Env> members = Items(input.Expression, env).Select(item => new Env(input.GroupVariableName, item, new Env(input.VariableName, item, env))).ToList();
            RowType row = (RowType)((CollectionType)groupBy.ResultType.EdmType).TypeUsage.EdmType;
            var record = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < groupBy.Aggregates.Count; i++)
            {
                var aggregate = (DbFunctionAggregate)groupBy.Aggregates[i];
                if (aggregate.Function.Name != "Count" && aggregate.Function.Name != "BigCount")
                    throw new NotSupportedException("The SQL Server stand-in does not run the aggregate " + aggregate.Function.Name + ".");
                // The aggregate's Distinct flag is ignored, so COUNT(DISTINCT x) counts every
                // non-null value, where SQL Server counts each distinct value once.
                int count = members.Count(member => Eval(aggregate.Arguments[0], member) != null);
                record[row.Properties[i].Name] = Values.Coerce(count, ClrType(row.Properties[i].TypeUsage));
            }

            return new List<object> { record };
        }

        private sealed class Env
        {
            private readonly string _name;
            private readonly object _value;
            private readonly Env _parent;

            internal Env(string name, object value, Env parent)
            {
                _name = name;
                _value = value;
                _parent = parent;
            }

            internal object Get(string name) =>
                _name == name ? _value : _parent != null ? _parent.Get(name) : throw new InvalidOperationException("Unbound variable " + name + ".");
        }
    }
}
