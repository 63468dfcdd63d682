/*
 * Checks the HoldemHand evaluator: CustomWinOdds through the Run helper for hand ranking, kickers,
 * split pots and exact or sampled counts, then DetailedOddsWithMultiplePlayers, WinOdds and
 * ParseHand. The expected types number the hands from 0 for high card up to 8 for straight flush,
 * as the rows below and the royal board show.
 */
using System;
using System.Numerics;
using HoldemHand;
using Xunit;

namespace Tests
{
    public class HandTests
    {
        // Runs CustomWinOdds with 7-card hands; returns wins, ties, summed hand types and count.
        private static (long[] wins, long[] ties, long[] types, long count) Run(string board, params string[] pockets)
        {
            long[] wins = new long[pockets.Length], ties = new long[pockets.Length], types = new long[pockets.Length];
            long count = 0;
            Hand.CustomWinOdds(pockets, board, "", wins, ties, types, ref count, 7);
            return (wins, ties, types, count);
        }

        [Theory]
        [InlineData("3h 4s", "9c 5d", "2c 7d 9h js kc", 0)]
        [InlineData("9c 5d", "9s 7s", "2c 7d 9h js kc", 1)]
        [InlineData("9s 7s", "2d 2h", "2c 7d 9h js kc", 2)]
        [InlineData("2d 2h", "tc qd", "2c 7d 9h js kc", 3)]
        [InlineData("tc qd", "3c 4c", "2c 7c 9h jc kd", 4)]
        [InlineData("3c 4c", "7d kh", "2c 7c 7h jc kd", 5)]
        [InlineData("kh ks", "7d 7s", "2c 7c 7h jc kd", 6)]
        [InlineData("4h 4s", "5c 9d", "ac 2c 3c 4c 4d", 7)]
        public void EachHandTypeLosesToTheNextOneUp(string lower, string higher, string board, int type)
        {
            // A full board leaves one outcome. In the first row 3h 4s has only king high (type 0)
            // and 9c 5d pairs the board's nine (type 1), so the single win goes to the second
            // pocket.
            var r = Run(board, lower, higher);
            Assert.Equal(1, r.count);
            Assert.Equal(new long[] { type, type + 1 }, r.types);
            Assert.Equal(new long[] { 0, 1 }, r.wins);
            Assert.Equal(new long[] { 0, 0 }, r.ties);
        }

        [Fact]
        public void WheelIsAStraightThatLosesToSixHigh()
        {
            // Ah 5d makes A-2-3-4-5 and 5s 6c makes 2-3-4-5-6, both type 4, and the six-high
            // straight wins, so the ace counts low in a straight.
            var r = Run("2c 3d 4h 9s kc", "ah 5d", "5s 6c");
            Assert.Equal(new long[] { 4, 4 }, r.types);
            Assert.Equal(new long[] { 0, 1 }, r.wins);
        }

        [Fact]
        public void KickersDecideButOnlyTheBestFiveCount()
        {
            // Ad 3c and Ac 4c both make A-A-K-9-7, and As 8c makes A-A-K-9-8, so only the middle
            // pocket wins. On the trip nines board the ace kicker beats K-Q.
            Assert.Equal(new long[] { 0, 1, 0 }, Run("ah kc 9d 7s 2h", "ad 3c", "as 8c", "ac 4c").wins);
            Assert.Equal(new long[] { 1, 0 }, Run("9c 9d 9h 5s 2c", "ah 3d", "kh qd").wins);
            // Heads up, the 3 and the 4 fall outside the best five, so both players hold A-A-K-9-7
            // and split.
            var r = Run("ah kc 9d 7s 2h", "ad 3c", "ac 4c");
            Assert.Equal(new long[] { 0, 0 }, r.wins);
            Assert.Equal(new long[] { 1, 1 }, r.ties);
        }

        [Fact]
        public void BoardPlaysSplitsThePot()
        {
            var r = Run("ts js qs ks as", "2c 3d", "ah ad", "7h 8h");
            Assert.Equal(new long[] { 0, 0, 0 }, r.wins);
            Assert.Equal(new long[] { 1, 1, 1 }, r.ties);
            Assert.Equal(new long[] { 8, 8, 8 }, r.types);
        }

        [Fact]
        public void HeadsUpPreflopEnumeratesEveryBoard()
        {
            // AcAd against KhKs: 81.06% / 18.55% / 0.38% tie, counts checked by a separate brute force.
            var r = Run("", "ac ad", "kh ks");
            // The 48 unseen cards, taken 5 at a time, give 1,712,304 boards. Adding 1,388,072 +
            // 317,694 + 6,538 gives that total back.
            Assert.Equal(1712304, r.count);
            Assert.Equal(new long[] { 1388072, 317694 }, r.wins);
            Assert.Equal(new long[] { 6538, 6538 }, r.ties);
        }

        [Fact]
        public void RandomPocketIsSampled()
        {
            // Exact over all 1,070,190 outcomes: wins 0.7587, ties 0.0093; 50,000 samples stay within 0.01.
            var r = Run("qh jh 2c", "ah kh", "NOT");
            // A NOT pocket makes CustomWinOdds sample deals, so the count is the fixed 50,000 and
            // not an enumeration.
            Assert.Equal(50000, r.count);
            Assert.InRange((double)r.wins[0] / r.count, 0.7487, 0.7687);
            Assert.InRange((double)r.ties[0] / r.count, 0.0043, 0.0143);
            // Heads up, each sample is either a win for one side or a tie that both share. So
            // player 0's wins are the samples that player 1 neither wins nor ties.
            Assert.Equal(r.wins[0], r.count - r.wins[1] - r.ties[1]);
        }

        [Fact]
        public void SampledOddsCountTheNuts()
        {
            // Quad aces on a board that allows no straight flush can only win.
            ulong pocket = Hand.ParseHand("ah ad"), board = Hand.ParseHand("ac as kd 7h 2c");
            Hand.DetailedOddsWithMultiplePlayers(pocket, board, 0, 3, out double[] player, out double[] opponent, 500);
            // The nine entries follow the hand-type numbers, so the 1 at index 7 means four of a
            // kind in every sample.
            Assert.Equal(new double[] { 0, 0, 0, 0, 0, 0, 0, 1, 0 }, player);
            Assert.All(opponent, x => Assert.Equal(0, x));
            Assert.Equal(1.0, Hand.WinOdds(pocket, board, 0, 3, 500));
            Assert.InRange(Hand.WinOdds(pocket, 0, 0, 1, 20000), 0.83, 0.87);
        }

        [Fact]
        public void ParseHandSkipsNotAndExtraSpaces()
        {
            Assert.Equal(Hand.ParseHand("ah kd"), Hand.ParseHand("NOT  ah   kd "));
            Assert.Equal(0UL, Hand.ParseHand("NOT"));
            Assert.Equal(0UL, Hand.ParseHand(""));
            string all = "";
            foreach (char rank in "23456789tjqka")
            {
                foreach (char suit in "csdh")
                {
                    all += rank + "" + suit + " ";
                }
            }
            // 13 ranks times 4 suits set 52 bits, so each card gets its own bit in the mask.
            Assert.Equal(52, BitOperations.PopCount(Hand.ParseHand(all)));
        }
    }
}
