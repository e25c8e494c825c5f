/*
 * Provides event data classes holding read-only values. Each arity derives from the one below it,
 * so a handler expecting GenericEventArgs<int> also accepts GenericEventArgs<int, string> and can
 * read its Value1.
 */
using System;

namespace MELRERO.Core
{
    /// <summary>
    /// Event data made of one to five values.
    /// </summary>
    public class GenericEventArgs<T1> : EventArgs
    {
        public GenericEventArgs(T1 value1)
        {
            // The value is set once here; the property has no setter.
            Value1 = value1;
        }

        public T1 Value1 { get; }
    }

    public class GenericEventArgs<T1, T2> : GenericEventArgs<T1>
    {
        /// <summary>
        /// Each constructor passes the leading values to its base, so in every arity Value1 is
        /// stored by the one-value class, Value2 by the two-value class, and so on.
        /// </summary>
        public GenericEventArgs(T1 value1, T2 value2)
            : base(value1)
        {
            Value2 = value2;
        }

        public T2 Value2 { get; }
    }

    public class GenericEventArgs<T1, T2, T3> : GenericEventArgs<T1, T2>
    {
        public GenericEventArgs(T1 value1, T2 value2, T3 value3)
            : base(value1, value2)
        {
            Value3 = value3;
        }

        public T3 Value3 { get; }
    }

    public class GenericEventArgs<T1, T2, T3, T4> : GenericEventArgs<T1, T2, T3>
    {
        public GenericEventArgs(T1 value1, T2 value2, T3 value3, T4 value4)
            : base(value1, value2, value3)
        {
            Value4 = value4;
        }

        public T4 Value4 { get; }
    }

    public class GenericEventArgs<T1, T2, T3, T4, T5> : GenericEventArgs<T1, T2, T3, T4>
    {
        public GenericEventArgs(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5)
            : base(value1, value2, value3, value4)
        {
            Value5 = value5;
        }

        public T5 Value5 { get; }
    }
}
