/*
 * Checks that ArgumentParser matches "-name" tokens to Cli.Argument handlers and converts the
 * token after each name to the handler's type. It also checks that an unknown name, or a name with
 * no value after it, sets ArgumentErrorsFound. Each handler stores its value through a closure and
 * returns an empty string.
 */
using System;
using MELRERO.Core.Cli;
using Xunit;

namespace MELRERO.Core.Tests
{
    public class CliTests
    {
        [Fact]
        public void ParserHandsEachTokenItsValue()
        {
            string server = null;
            int port = 0;
            bool verbose = false;
            // "8531" reaches the int handler as a number, and "-v+" gives the bool handler true
            // from a suffix with no separate value token.
            var parser = new ArgumentParser(new[]
            {
                new Cli.Argument("server", value => { server = value; return string.Empty; }),
                new Cli.Argument("port", (int value) => { port = value; return string.Empty; }),
                new Cli.Argument("v", (bool value) => { verbose = value; return string.Empty; }),
            }, new[] { "-server", "wsus01", "-port", "8531", "-v+" }, 0);

            // The parser's messages are the assertion message, so a failure shows its text.
            Assert.False(parser.ArgumentErrorsFound, parser.ArgumentMessages);
            Assert.Equal("wsus01", server);
            Assert.Equal(8531, port);
            Assert.True(verbose);
        }

        [Fact]
        public void UnknownTokensAndMissingValuesAreErrors()
        {
            var handlers = new[] { new Cli.Argument("port", (int value) => string.Empty) };
            Assert.True(new ArgumentParser(handlers, new[] { "-nosuch" }, 0).ArgumentErrorsFound);
            Assert.True(new ArgumentParser(handlers, new[] { "-port" }, 0).ArgumentErrorsFound);
        }
    }
}
