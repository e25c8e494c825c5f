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
            Assert.Throws<ArgumentException>(() => Argument.NotNullOrEmpty(new int[0], "p"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Argument.Nonnegative(-1, "p"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Argument.Positive(0, "p"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Argument.InRange(129, 0, 128, "p"));
            Assert.Throws<ArgumentOutOfRangeException>(() => Argument.ElementsPositive(new List<int> { 1, 0 }, "p"));
            Assert.Throws<ArgumentException>(() => Argument.NotEmpty(Guid.Empty, "p"));
        }

        [Fact]
        public void GuardsLetValidValuesAndBoundsThrough()
        {
            Argument.NotNull("x", "p");
            Argument.NotNullOrEmpty(new[] { 1 }, "p");
            Argument.Nonnegative(0, "p");
            Argument.Nonnegative(TimeSpan.Zero, "p");
            Argument.InRange(0, 0, 128, "p");
            Argument.InRange(128, 0, 128, "p");
            Argument.ElementsNotNullOrEmpty(new[] { "a" }, "p");
        }
    }
}
