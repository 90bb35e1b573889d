/*
 * Pins down how Helper scans reply text for values and how it stores profiles.
 */
using System.IO;
using Xunit;

namespace Diablo3Rank.Tests
{
    public class HelperTests
    {
        [Fact]
        public void GetValueTakesTextUpToTheCommaOrTheRestWithoutBraces()
        {
            Assert.Equal("12", Helper.GetValue("\"a\" : 12, \"b\" : 3", "\"a\" :"));
            // With no comma, the rest of the text is taken without braces or quotes. A missing key
            // still yields text, "c".
            Assert.Equal("x y", Helper.GetValue("{\"b\" : 'x y' }}", "\"b\" :"));
            Assert.Equal("it", Helper.GetValue("\"c\" : \"it\"", "\"c\" :"));
            Assert.Equal("c", Helper.GetValue("abc,def", "\"x\""));
        }

        [Fact]
        public void CursorGetValueWalksOccurrencesAndStopsWithoutMovingAtTheEnd()
        {
            string text = "\"k\" : 'a',\n\"k\" : \"b\",\n\"k\" : \"c\"";
            int start = 0;
            // The comma ending each value moves start to 9, then 20. The last value has no comma,
            // so it gives the empty string and start stays put.
            Assert.Equal("'a'", Helper.GetValue(text, "\"k\" :", ref start));
            Assert.Equal(9, start);
            Assert.Equal("b", Helper.GetValue(text, "\"k\" :", ref start));
            Assert.Equal(20, start);
            Assert.Equal("", Helper.GetValue(text, "\"k\" :", ref start));
            Assert.Equal(20, start);
            int from = 0;
            Assert.Equal("", Helper.GetValue(text, "\"none\" :", ref from));
            Assert.Equal(0, from);
        }

        [Fact]
        public void GetValue2SumsTheLastTokenOfEveryMatch()
        {
            // 1.5 + 2 = 3.5, because a non-numeric last token adds nothing. No match gives 0.
            Assert.Equal(3.5, Helper.GetValue2("\"v\" : \"a 1.5\", \"v\" : \"b 2\", \"v\" : \"c x\",", "\"v\" :"));
            Assert.Equal(0, Helper.GetValue2("\"w\" : 4,", "\"v\" :"));
        }

        [Fact]
        public void SavedProfilesComeBackInOrderWithChineseNicknames()
        {
            // A new folder makes the list start empty. Both AddProfile overloads append in order.
            Helper.CachePath = Stand.NewFolder();
            Assert.Empty(Helper.GetProfiles());
            Helper.AddProfile("us", "sampleuser#1000", "示例玩家");
            Helper.AddProfile(new Helper.Profile("eu,hunter#2000,猎手"));
            Assert.Equal(new[] { "us,sampleuser#1000,示例玩家", "eu,hunter#2000,猎手" }, Helper.GetProfiles());
        }
    }
}
