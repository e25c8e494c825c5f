/*
 * Builds a compiled predicate over objects of TData from a property name, a Filter kind and a
 * search string, by binding the property to a public static method on SearchMethods. Create
 * resolves the property by reflection and builds the parameter. CombineExpression picks the method
 * name for the Filter, and GetMethod finds the overload whose parameters are exactly the
 * property's type and string. When the property or the overload is missing, the result is null
 * rather than an exception, so callers must check for null before invoking it.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.SmartFilter
{
    internal static class Condition<TData>
    {
        //Delegate for search methods
        internal static Func<TData, bool> Create(string propName, Filter condType, string value)
        {
            // Spaces are stripped so a display name such as "Bundled Count" resolves to the
            // property BundledCount.
            var realPropName = propName.Replace(" ", string.Empty);
            var propertyInfo = typeof(TData).GetProperty(realPropName);
            if (propertyInfo == null)
            {
                // property does not exist - return a null func
                return null;
            }

            // The same parameter object is used both in the property access and in the lambda; a
            // different instance would leave the body's parameter unbound when compiling.
            var paramInstance = GetParamInstance(typeof(TData));

            // The search text is always a string constant, so every overload looked up has string
            // as its second parameter; for example, BundledCount (int) with IsNot needs IsNot(int,
            // string).
            var body = CombineExpression(Expression.Property(paramInstance, propertyInfo), condType,
                Expression.Constant(value, typeof(string)));
            if (body == null)
            {
                return null;
            }

            // A new delegate is compiled on every call, so a caller that applies the same rule
            // repeatedly should keep the delegate rather than call Create again.
            return Expression.Lambda<Func<TData, bool>>(body, paramInstance).Compile();
        }

        private static Expression CombineExpression(Expression left, Filter condType, Expression right)
        {
            try
            {
                // Enum properties are converted to int so that an int overload can serve every
                // enum type.
                if (left.Type.BaseType == typeof(Enum))
                {
                    left = Expression.Convert(left, typeof(int));
                }

                // Equal and Is share the Is method, and NotEqual and IsNot share IsNot.
                switch (condType)
                {
                    case Filter.Contains:
                        return Expression.Call(GetMethod("Contains", left, right), left, right);

                    case Filter.DoesNotContain:
                        return Expression.Call(GetMethod("DoesNotContain", left, right), left, right);

                    case Filter.StartsWith:
                        return Expression.Call(GetMethod("StartsWith", left, right), left, right);

                    case Filter.EndsWith:
                        return Expression.Call(GetMethod("EndsWith", left, right), left, right);

                    case Filter.Equal:
                    case Filter.Is:
                        return Expression.Call(GetMethod("Is", left, right), left, right);

                    case Filter.NotEqual:
                    case Filter.IsNot:
                        return Expression.Call(GetMethod("IsNot", left, right), left, right);

                    case Filter.LessThan:
                        return Expression.Call(GetMethod("LessThan", left, right), left, right);

                    case Filter.GreaterThan:
                        return Expression.Call(GetMethod("GreaterThan", left, right), left, right);

                    case Filter.WithinThePastDays:
                        return Expression.Call(GetMethod("WithinThePastDays", left, right), left, right);

                    default:
                        // This ArgumentException is not caught below, so an unknown Filter value
                        // reaches the caller, unlike a missing overload, which yields null.
                        throw new ArgumentException(SmartFilterResources.InvalidFilter, nameof(condType));
                }
            }
            catch (ArgumentNullException)
            {
                // GetMethod returns null when no overload matches, and Expression.Call then throws
                // ArgumentNullException, which becomes a null result here.
                return null;
            }
            catch (InvalidOperationException)
            {
                return null;

            }
        }

        private static MethodInfo GetMethod(string methodName, Expression left, Expression right)
        {
            // The lookup is by exact parameter types, so an overload taking object or a base type
            // is not chosen for a more specific property type.
            if (left.Type.BaseType == typeof(Enum))
            {
                return Condition.SearchMethodType.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(int), right.Type }, null);
            }

            return Condition.SearchMethodType.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static, null, new[] { left.Type, right.Type }, null);
        }

        private static ParameterExpression GetParamInstance(Type dataType)
        {
            return Expression.Parameter(dataType, dataType.Name);
        }
    }

    internal static class Condition
    {
        /// <summary>
        /// Kept in a non-generic class so the type is stored once, not once per TData instantiation
        /// of the generic class.
        /// </summary>
        internal static readonly Type SearchMethodType = typeof(SearchMethods);
    }
}
