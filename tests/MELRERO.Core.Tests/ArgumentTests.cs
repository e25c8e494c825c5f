/*
 * Exercises the Argument guard helpers from both sides. The first test gives each guard a value
 * just outside its rule and checks the exception type, and for NotNull and NotNullOrEmpty also
 * that ParamName carries the name passed in. The second gives the boundary values and expects no
 * exception.
 */
using System;
using System.Collections.Generic;
using MELRERO.Core;
using Xunit;

namespace MELRERO.Core.Tests
{
    public class ArgumentTests
    {
        [Fact]
        public void GuardsRejectBrokenValuesWithTheParameterName()
        {
            Assert.Equal("p", Assert.Throws<ArgumentNullException>(() => Argument.NotNull<object>(null, "p")).ParamName);
            Assert.Equal("p", Assert.Throws<ArgumentException>(() => Argument.NotNullOrEmpty("", "p")).ParamName);
            // NotNullOrEmpty also takes a collection, and an empty array fails just as an empty
            // string does.
            Assert.Throws<ArgumentException>(() => Argument.NotNullOrEmpty(new int[0], "p"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Argument.Nonnegative(-1, "p"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Argument.Positive(0, "p"));
            // 129 is one past the upper bound of 128, while the second test lets 0 and 128
            // through, so both ends of the range are included.
            Assert.Throws<ArgumentOutOfRangeException>(() => Argument.InRange(129, 0, 128, "p"));
            // One zero fails the check even when a positive element comes before it.
            Assert.Throws<ArgumentOutOfRangeException>(() => Argument.ElementsPositive(new List<int> { 1, 0 }, "p"));
            Assert.Throws<ArgumentException>(() => Argument.NotEmpty(Guid.Empty, "p"));
        }

        /// <summary>
        /// The bounds themselves are valid, and NotNull hands its value on to the caller that stores it.
        /// </summary>
        [Fact]
        public void GuardsLetValidValuesAndBoundsThrough()
        {
            var value = new object();
            Assert.Same(value, Argument.NotNull(value, "p"));
            Assert.Null(Record.Exception(() => Argument.Nonnegative(0, "p")));
            // Nonnegative also has a TimeSpan form, where zero is allowed.
            Assert.Null(Record.Exception(() => Argument.Nonnegative(TimeSpan.Zero, "p")));
            Assert.Null(Record.Exception(() => Argument.Positive(1, "p")));
            Assert.Null(Record.Exception(() => Argument.InRange(0, 0, 128, "p")));
            Assert.Null(Record.Exception(() => Argument.InRange(128, 0, 128, "p")));
        }
    }
}
