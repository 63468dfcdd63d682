/*
 * Checks parser tokens and the symbol factory registry. A lexer's yytext becomes a token's yylval,
 * with the trailing % dropped for percent tokens. Sfactory.create finds a factory registered under
 * a name, falls back when the exact name is missing, and returns null when nothing matches,
 * counting an error.
 */
using Tools;
using Xunit;

namespace Tests
{
    public class ParserTests
    {
        [Theory]
        [InlineData("25%", "25")]
        [InlineData("AKs", "AKs")]
        public void TokenFromLexerMatchCarriesValueAndText(string match, string value)
        {
            Lexer lexer = new Lexer { yytext = match };
            // The % suffix picks the percent token, which keeps "25" as its value, while the card
            // token keeps "AKs" unchanged.
            TOKEN token = match.EndsWith("%") ? new Percent_1(lexer) : new Card169_1(lexer);

            Assert.Equal(value, token.yylval);
            Assert.Equal(match, token.yytext);
        }

        [Fact]
        public void SfactoryCreatesByNameThenFallsBackThenReports()
        {
            Parser parser = new Parser { m_lexer = new Lexer { yytext = "AKs" } };
            new Sfactory(parser.m_symbols, "Card169_1", yyp => new Card169_1(yyp.m_lexer));
            new Sfactory(parser.m_symbols, "Percent", yyp => new Percent(yyp.m_lexer) { m_dollar = 9 });

            object made = Sfactory.create("Card169_1", parser);
            Assert.IsType<Card169_1>(made);
            Assert.Equal("AKs", ((SYMBOL)made).yylval);

            // With no "Percent_1" registered, creation falls back to a Percent whose m_dollar is
            // 0, not the 9 set by the registered lambda.
            SYMBOL fallback = (SYMBOL)Sfactory.create("Percent_1", parser);
            Assert.IsType<Percent>(fallback);
            Assert.Equal(0, fallback.m_dollar);

            int errors = parser.m_symbols.erh.counter;
            // An unknown name gives null and raises the error handler's counter, so the counter is
            // read before the call.
            Assert.Null(Sfactory.create("Missing_1", parser));
            Assert.True(parser.m_symbols.erh.counter > errors);
        }
    }
}
