/*
 * Drives the host through text commands and checks both what it prints and where its scene objects
 * end up. Each test starts a Host with optional options. Run then feeds it commands such as wait,
 * drag, add, layout and show, and returns only the text printed during that call; Shown and Wins
 * pick values out of that text. Console.Out is redirected into the writer the host also gets, so
 * engine, analytics and host lines appear in one stream in the order they were written. Parallel
 * runs are disabled because the console writer and the static ItemDrag.Dragging flag are shared by
 * every test.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using chanceCalc;
    using Example;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using Xunit;

    /// <summary>
    /// The jobs of the design notes, each driven through the host as a user would: the scene
    /// is built by the host's own code and given the same commands. The engine and the
    /// analytics print to the console, so it is captured together with the host's output.
    /// </summary>
    public class HostTests : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can put the process-wide console back; xUnit builds a new instance per
        /// test, so each test captures into its own writer.
        /// </summary>
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        Host host;

        public HostTests()
        {
            // Without this redirect, lines the engine and analytics write to the console would be
            // missing from what Run returns.
            Console.SetOut(output);
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }

        void Start(string options = "")
        {
            // Options are split on spaces with empty entries dropped, so the default "" gives the
            // host an empty argument array and "--cores 1" gives two arguments.
            host = new Host(options.Split(' ', StringSplitOptions.RemoveEmptyEntries), output);
        }

        /// <summary>Runs the commands and returns what they printed.</summary>
        string Run(params string[] lines)
        {
            // Remembers how much text already exists so the result holds only this call's output,
            // letting a later Run be checked apart from earlier ones.
            int from = output.GetStringBuilder().Length;
            foreach (string line in lines)
            {
                host.Execute(line);
            }
            return output.ToString().Substring(from);
        }

        /// <summary>The last line of text that starts with the prefix.</summary>
        static string Shown(string text, string prefix)
        {
            // Trailing '\r' is stripped so CRLF output still matches; Last throws if no line has
            // the prefix, which fails the test instead of returning a wrong value.
            return text.Split('\n').Select(l => l.TrimEnd('\r')).Last(l => l.StartsWith(prefix));
        }

        /// <summary>A player's win percent from a line like "p1 ah kh wins 66,0 ties 1,7 colour 7".</summary>
        static double Wins(string text, int player)
        {
            // The trailing space stops "p1" from also matching a "p10" line.
            string[] words = Shown(text, "p" + player + " ").Split(' ');
            // The share uses a comma as its decimal mark, so "66,0" becomes "66.0" and parses as
            // 66.0 under the invariant culture.
            return double.Parse(words[Array.IndexOf(words, "wins") + 1].Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        [Fact]
        public void StartShowsTheLoadingAnimationThenTheMainGameWithItsCardFaces()
        {
            Start();
            // While the loading animation plays, the main manager object is still inactive.
            string loading = Run("wait 1", "show");
            Assert.Contains("animator UpsellLoading True", loading);
            Assert.False(host.Manager.gameObject.activeInHierarchy);

            string started = Run("wait", "show");
            Assert.Contains("GoogleAnalytics screen: Normal Odds", started);
            Assert.Equal("layout 0", Shown(started, "layout"));
            Assert.Equal("players 1 x", Shown(started, "players"));
            Assert.Contains("animator UpsellLoading False", started);
            // Card i is checked against enum value i, its name, trunk slot i and its ink; the
            // first 26 values take the black colour and the rest red.
            for (int i = 0; i < 52; i++)
            {
                GameObject card = host.Cards[i];
                Assert.Equal((chanceCalc.Card)i, card.GetComponent<GameCard>().card);
                Assert.Equal(((chanceCalc.Card)i).ToString(), card.name);
                Assert.Same(host.Trunk.GetChild(i), card.transform.parent);
                Color ink = card.transform.GetChild(0).GetComponent<Image>().color;
                Assert.Equal(i < 26 ? host.Manager.black : host.Manager.red, ink);
            }
        }

        [Fact]
        public void NormalOddsFollowTheHandsAndAHalfFilledHandShowsTheResetState()
        {
            Start();
            string odds = Run("wait", "drag ah p1.0", "drag kh p1.1", "add", "wait", "show");
            // The bounds leave room around the expected share instead of pinning a single value.
            Assert.InRange(Wins(odds, 1), 64.5, 67.5);
            Assert.InRange(Wins(odds, 2), 30.5, 35);
            Assert.EndsWith("colour 7", Shown(odds, "p1 ah kh"));
            Assert.Contains("GoogleAnalytics timing: ThreadTime", odds);

            // Player two now holds only one card, so both hands show the reset colour and no
            // timing is logged, which means no calculation ran.
            string half = Run("drag qs p2.0", "wait", "show");
            Assert.EndsWith("colour reset", Shown(half, "p1 ah kh"));
            Assert.EndsWith("colour reset", Shown(half, "p2 qs --"));
            Assert.DoesNotContain("ThreadTime", half);
        }

        [Fact]
        public void ADropOnACardSwapsThemAndADropOnNothingSendsTheCardHome()
        {
            Start();
            // In these tests Cards[51] is ah and Cards[50] is kh. Dropping kh onto ah's slot puts
            // kh there and sends ah back to its own trunk slot.
            Run("wait", "drag ah p1.0", "drag kh p1.0");
            Assert.Same(host.Players[0].slots[0].slot, host.Cards[50].transform.parent);
            Assert.Same(host.Trunk.GetChild(51), host.Cards[51].transform.parent);

            Run("drag qs board.0");
            Assert.Same(host.Board.slots[0].slot, host.Cards[23].transform.parent);
            // A drop on nothing returns the card to trunk slot 23, and the board then shows all
            // five slots empty.
            string home = Run("drag qs none", "wait", "show");
            Assert.Same(host.Trunk.GetChild(23), host.Cards[23].transform.parent);
            Assert.Equal("board -- -- -- -- --", Shown(home, "board"));

            // A second finger's card never starts dragging, so its end leaves the first drag on.
            var data = new PointerEventData(EventSystem.current) { position = host.Cards[51].transform.position };
            // Dragging is a static flag, so only the first begin sets it and only the matching end
            // clears it.
            host.Cards[51].GetComponent<ItemDrag>().OnBeginDrag(data);
            host.Cards[23].GetComponent<ItemDrag>().OnBeginDrag(data);
            host.Cards[23].GetComponent<ItemDrag>().OnEndDrag(data);
            Assert.True(ItemDrag.Dragging);
            host.Cards[51].GetComponent<ItemDrag>().OnEndDrag(data);
            Assert.False(ItemDrag.Dragging);
        }

        [Fact]
        public void PlayersAreAddedAndRemovedFromOneToEightAndEachChangeRecalculates()
        {
            Start();
            // Eight adds from one player stop at eight players, and no ninth player line is
            // printed.
            string eight = Run("wait", "drag ah p1.0", "drag kh p1.1", "add", "add", "add", "add", "add", "add", "add", "add", "wait", "show");
            Assert.Equal("players 8 x", Shown(eight, "players"));
            Assert.DoesNotContain("\np9 ", eight);
            Assert.InRange(Wins(eight, 1), 15, 35);

            // Eight removes from eight stop at one player, so the next add gives two and the first
            // hand's share returns to the two-player range.
            string two = Run("remove", "remove", "remove", "remove", "remove", "remove", "remove", "remove", "show", "add", "wait", "show");
            Assert.Contains("players 1 x", two);
            Assert.Equal("players 2 x", Shown(two, "players"));
            Assert.InRange(Wins(two, 1), 64.5, 67.5);
        }

        [Fact]
        public void ResetSendsEveryCardHomeAndShowsTheEvenShare()
        {
            Start();
            string odds = Run("wait", "add", "drag ah p1.0", "drag kh p1.1", "drag qs board.0", "wait", "show");
            Assert.InRange(Wins(odds, 1), 55, 80);

            string reset = Run("reset", "wait", "show");
            for (int i = 0; i < 52; i++)
            {
                Assert.Same(host.Trunk.GetChild(i), host.Cards[i].transform.parent);
            }
            // After reset every card is back in the trunk, and the two empty hands show 0 wins and
            // a 50 tie share each.
            Assert.Equal("p1 -- -- wins 0,0 ties 50,0 colour reset", Shown(reset, "p1"));
            Assert.Equal("p2 -- -- wins 0,0 ties 50,0 colour reset", Shown(reset, "p2"));
        }

        [Theory]
        [InlineData("")]
        [InlineData("--cores 1")]
        public void SplitOddsShowBarsWinTextAndBordersOnEmptySlots(string options)
        {
            Start(options);
            string split = Run("wait", "drag ah p1.0", "drag kh p1.1", "wait", "layout 1", "wait", "show");
            Assert.Equal("layout 1", Shown(split, "layout"));
            Assert.StartsWith("p1 -- --", Shown(split, "p1"));
            string hand = Shown(split, "split");
            Assert.StartsWith("split ah kh win ", hand);
            Assert.EndsWith("borders off off", hand);
            // In "split ah kh win 66,0 …" word 4 is "66,0", which parses as 66.0.
            double win = double.Parse(hand.Split(' ')[4].Replace(',', '.'), CultureInfo.InvariantCulture);
            Assert.InRange(win, 60, 75);
            // Substring(5) drops "bars " before the text is split into its nine " | "-separated
            // bars.
            string[] bars = Shown(split, "bars").Substring(5).Split(" | ");
            Assert.Equal(9, bars.Length);
            Assert.Contains(bars, b => b.StartsWith("540 "));
            Assert.All(bars, b => Assert.EndsWith(" %", b));
            // The split timing event appears with the default options and does not appear with
            // "--cores 1".
            Assert.Equal(options == "", split.Split('\n').Any(l => l.StartsWith("GoogleAnalytics timing: ThreadTime") && l.Contains("SplitOdds")));

            // Removing kh empties the split hand's second slot, so only that slot's border turns
            // on.
            string empty = Run("drag kh none", "wait", "show");
            Assert.StartsWith("split ah --", Shown(empty, "split"));
            Assert.EndsWith("borders off on", Shown(empty, "split"));

            // A longer slot array still takes the hand, each card to the slot of its index.
            host.Split.ChangeCardParents(host.Board.slots.Take(3).ToArray());
            Assert.Same(host.Board.slots[0].slot, host.Cards[51].transform.parent);
        }

        [Fact]
        public void UpsellLayoutKeepsThePanelsAndTheAnimationShowsAndHides()
        {
            Start();
            string upsell = Run("wait", "layout 2", "upsell show", "show");
            Assert.Equal("layout 2", Shown(upsell, "layout"));
            Assert.Contains("GoogleAnalytics screen: UpSale", upsell);
            Assert.Contains("GameAnalytics design event: upsell:show:android", upsell);
            // The upsell layout keeps the player panels active while the upsell animation runs.
            Assert.Contains("animator UpsellLoading False Upsell True", upsell);
            Assert.True(host.Players[0].gameObject.activeInHierarchy);

            Assert.Contains("animator UpsellLoading False Upsell False", Run("upsell hide", "show"));
        }

        [Fact]
        public void BackReturnsToTheNormalLayoutAndQuitsFromIt()
        {
            Start();
            // Back from layout 1 or 2 returns to layout 0 without quitting; only back at layout 0
            // quits.
            Assert.Equal("layout 0", Shown(Run("wait", "layout 1", "back", "show"), "layout"));
            Assert.Equal("layout 0", Shown(Run("layout 2", "back", "show"), "layout"));
            Assert.False(host.Quit);

            Assert.Contains("Application.Quit", Run("back"));
            Assert.True(host.Quit);
            // Once the host has quit, further commands print nothing.
            Assert.Equal(string.Empty, Run("show"));
        }

        [Fact]
        public void ShareLikeRateAndTheUpsellLinksOpenWithTheirAnalytics()
        {
            Start();
            // The first line printed is the share intent, so the later comparison skips it and
            // checks the next eight lines in order.
            string[] links = Run("share", "like", "rate", "single", "multi").Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
            Assert.Contains(links, l => l.Contains("startActivity: android.content.Intent setAction(android.content.Intent.ACTION_SEND)")
                && l.EndsWith("putExtra(android.content.Intent.EXTRA_TEXT, https://example.com/store)"));
            Assert.Equal(new[]
            {
                "Application.OpenURL: https://example.com/page",
                "Application.OpenURL: https://example.com/rate",
                "GoogleAnalytics event: Upsell, GoP2, clicked, 1",
                "GameAnalytics design event: upsell:click:gop2:android, 1",
                "Application.OpenURL: https://example.com/single",
                "GoogleAnalytics event: Upsell, GoP3, clicked, 1",
                "GameAnalytics design event: upsell:click:gop3:android, 1",
                "Application.OpenURL: https://example.com/multi"
            }, links.Skip(1).Take(8));
        }

        [Theory]
        [InlineData("", "canvas reference 1080x2880", "lowered 883.2", "upsell buttons -270 270")]
        [InlineData("--screen 2048x1536 --iphonex", "canvas reference 1080x2496", "lowered 626.56", "upsell buttons -1024 1024")]
        public void CanvasReferenceLoweredItemsAndUpsellButtonsFollowTheScreen(string options, string reference, string lowered, string buttons)
        {
            Start(options);
            string shown = Run("wait 0.2", "show");
            Assert.Equal(reference, Shown(shown, "canvas"));
            Assert.Equal(lowered, Shown(shown, "lowered"));
            Assert.Equal(buttons, Shown(shown, "upsell buttons"));
        }

        [Fact]
        public void PlayerGridSpacingAxisAndFirstScaleFollowThePlayerCount()
        {
            Start();
            string one = Run("wait", "show");
            // With one player the grid is vertical and the first panel is scaled up.
            Assert.Equal("player grid spacing 32.64 axis Vertical first scale 1.2 width 1080", Shown(one, "player grid"));

            string eight = Run("add", "add", "add", "add", "add", "add", "add", "wait", "show");
            Assert.Equal("player grid spacing 27.64 axis Horizontal first scale 1 width 1080", Shown(eight, "player grid"));
            // Each of the eight panels must sit at its own position after the grid relayout.
            Assert.Equal(8, host.Players.Select(p => p.transform.position).Distinct().Count());
        }

        [Fact]
        public void DebugTextRandomColourAndStartupCorrectorDoTheirParts()
        {
            Start();
            string shown = Run("wait", "add", "wait", "show");
            string debug = Shown(shown, "debug");
            Assert.Contains("Childs in PlayerList | PlayerParent", debug);
            // Splitting on the marker gives one more piece than there are markers, so a length of
            // 3 means two players are listed.
            Assert.Equal(2, debug.Split(" | PlayerParent").Length - 1);
            Assert.NotEqual("random colour 1 1 1", Shown(shown, "random colour"));
            // The startup corrector is gone from the canvas once start-up has finished.
            Assert.Null(host.Canvas.GetComponent<StartupCorrector>());
        }
    }
}
