/*
 * Argument guard. That takes a lambda, reads the value's name from its expression tree and runs
 * the lambda once to get the value. IsNotNull then throws with that name, or returns the same
 * wrapper so that checks can be chained.
 */
using System;
using System.Linq.Expressions;

namespace Dalrotia.SoftwareUpdater.Core.Guards
{
    /// <summary>
    /// Argument guards: Ensure.That(() => value).IsNotNull() throws naming the value.
    /// </summary>
    public static class Ensure
    {
        public static EnsureValue<T> That<T>(Expression<Func<T>> value)
        {
            // For () => arg, the captured variable shows up as a member access, which gives "arg";
            // any other body falls back to its expression text.
            var name = (value.Body as MemberExpression)?.Member.Name ?? value.Body.ToString();
            // Compile builds a delegate on every call, so each check pays for one compilation.
            return new EnsureValue<T>(name, value.Compile()());
        }
    }

    public class EnsureValue<T>
    {
        public EnsureValue(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public T Value { get; }

        public EnsureValue<T> IsNotNull()
        {
            if (Value == null)
            {
                throw new ArgumentNullException(Name);
            }
            return this;
        }
    }
}
