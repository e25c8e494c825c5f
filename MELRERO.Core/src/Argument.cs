/*
 * Each guard checks one argument and either returns or throws. Messages come from the resources
 * unless a message is given. NotNull returns the value so it can be used inline. The element
 * guards walk a sequence and apply the single-value guard to each item, so the first bad item
 * throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MELRERO.Core.Properties;

namespace MELRERO.Core
{
    /// <summary>
    /// Guards for method arguments: each throws the matching <see cref="ArgumentException"/> when the
    /// value breaks the rule, naming the parameter. The null checks can also be called on the value.
    /// </summary>
    public static class Argument
    {
        /// <summary>
        /// For an unconstrained T, value == null is false for non-nullable structs, so they always
        /// pass; a Nullable with no value fails. A given message goes into the exception; otherwise
        /// the framework's default text is used.
        /// </summary>
        public static T NotNull<T>(this T value, string paramName = null, string message = null)
        {
            if (value == null)
                throw message == null ? new ArgumentNullException(paramName) : new ArgumentNullException(paramName, message);
            return value;
        }

        public static void NotNullOrEmpty(this string value, string paramName = null, string message = null)
        {
            NotNull(value, paramName, message);
            // Runs after the null check, so a null string gets ArgumentNullException and "" gets
            // ArgumentException.
            if (value.Length == 0)
                throw new ArgumentException(message ?? Resources.ArgumentMustNotBeEmpty, paramName);
        }

        public static void NotNullOrEmpty(this IEnumerable value, string paramName = null, string message = null)
        {
            NotNull(value, paramName, message);
            // A collection is judged by Count without enumerating. Any other sequence is started
            // with one MoveNext, which runs the first step of a lazy sequence. For example, an
            // empty List has Count 0 and throws.
            if (!(value is ICollection collection ? collection.Count > 0 : value.GetEnumerator().MoveNext()))
                throw new ArgumentException(message ?? Resources.ArgumentMustNotBeEmpty, paramName);
        }

        public static void NotEmpty(Guid value, string paramName = null)
        {
            if (value == Guid.Empty)
                throw new ArgumentException(Resources.ArgumentMustNotBeEmpty, paramName);
        }

        public static void Nonnegative(long value, string paramName = null)
        {
            // Zero passes; only values below zero throw.
            if (value < 0)
                throw new ArgumentOutOfRangeException(paramName, value, Resources.ArgumentMustNotBeNegative);
        }

        public static void Nonnegative(TimeSpan value, string paramName = null)
        {
            if (value < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(paramName, value, Resources.ArgumentMustNotBeNegative);
        }

        public static void Positive(long value, string paramName = null)
        {
            // Unlike Nonnegative, zero fails here.
            if (value <= 0)
                throw new ArgumentOutOfRangeException(paramName, value, Resources.ArgumentMustBePositive);
        }

        /// <summary>The bounds are inclusive.</summary>
        public static void InRange(long value, long minimum, long maximum, string paramName = null)
        {
            // InRange(10, 1, 10) passes. 11 throws, with a message formatted from both bounds in
            // the current culture.
            if (value < minimum || value > maximum)
                throw new ArgumentOutOfRangeException(paramName, value,
                    string.Format(CultureInfo.CurrentCulture, Resources.ArgumentOutOfRange_2, minimum, maximum));
        }

        public static void ElementsPositive(IEnumerable<int> values, string paramName = null)
        {
            NotNull(values, paramName);
            // Each int widens to long for Positive. The first zero or negative element throws,
            // naming the whole sequence's parameter.
            foreach (int value in values)
                Positive(value, paramName);
        }

        public static void ElementsNotNullOrEmpty(IEnumerable<string> values, string paramName = null)
        {
            NotNull(values, paramName);
            // The string overload is chosen because the elements are strings, so a null element
            // and an empty element each throw.
            foreach (string value in values)
                NotNullOrEmpty(value, paramName);
        }
    }
}
