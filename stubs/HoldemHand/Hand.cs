// A small replacement, written for this project, for the outside HoldemHand hand-evaluator
// library that CardHelper calls, which no registry here serves.
using System;
using static System.Numerics.BitOperations;

namespace HoldemHand
{
    public class Hand
    {
        // A card is one bit: suit * 16 + rank, with suits c, s, d, h as 0..3 and ranks 2..A as 0..12.

        /// <summary>One bit per card for text like "ah td" (any case and spacing); "NOT" adds no card.</summary>
        public static ulong ParseHand(string text)
        {
            ulong cards = 0;
            foreach (string token in (text ?? "").ToLowerInvariant().Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                if (token == "not")
                {
                    continue;
                }
                int rank = "23456789tjqka".IndexOf(token[0]), suit = token.Length == 2 ? "csdh".IndexOf(token[1]) : -1;
                if (rank < 0 || suit < 0)
                {
                    throw new ArgumentException("Not a card: " + token);
                }
                cards |= 1UL << (suit * 16 + rank);
            }
            return cards;
        }

        /// <summary>
        /// Sets count to the number of outcomes, wins[i] to those where player i alone holds the best
        /// hand and ties[i] to those where it shares it. n is the number of cards in each final hand
        /// (5 to 7, pocket plus board), so the board is completed to n - 2 cards. expHandValues[i]
        /// adds up player i's hand type (0 high card .. 8 straight flush) over all outcomes. With
        /// every pocket known, every board completion is enumerated; a pocket with missing cards
        /// ("NOT" or empty) is dealt at random, and 50,000 sampled outcomes are counted instead.
        /// </summary>
        public static void CustomWinOdds(string[] pockets, string board, string dead, long[] wins, long[] ties, long[] expHandValues, ref long count, int n)
        {
            int players = pockets.Length;
            var known = new ulong[players];
            var hands = new ulong[players];
            var values = new int[players];
            ulong boardCards = ParseHand(board), used = boardCards | ParseHand(dead);
            bool allKnown = true;
            for (int i = 0; i < players; i++)
            {
                known[i] = ParseHand(pockets[i]);
                used |= known[i];
                allKnown &= PopCount(known[i]) >= 2;
            }
            Array.Clear(wins);
            Array.Clear(ties);
            Array.Clear(expHandValues);
            ulong[] deck = Deck(used);
            int boardSize = Math.Max(n - 2, PopCount(boardCards));
            long outcomes = 0;
            if (allKnown)
            {
                ForEachBoard(deck, 0, boardSize - PopCount(boardCards), boardCards, b =>
                {
                    for (int i = 0; i < players; i++)
                    {
                        hands[i] = known[i] | b;
                    }
                    Score(hands, values, wins, ties, expHandValues);
                    outcomes++;
                });
            }
            else
            {
                var rng = new Random();
                for (; outcomes < 50000; outcomes++)
                {
                    Deal(known, boardCards, boardSize, deck, rng, hands);
                    Score(hands, values, wins, ties, expHandValues);
                }
            }
            count = outcomes;
        }

        /// <summary>
        /// Over trials random deals against playerCount random opponents (the board completed to
        /// five cards, never using pocket, board or dead cards): player[t] is the share of deals the
        /// player wins outright holding hand type t (0 high card .. 8 straight flush), opponent[t]
        /// the share in which the best opponent hand, of type t, beats the player. Ties count in neither.
        /// </summary>
        public static void DetailedOddsWithMultiplePlayers(ulong pocket, ulong board, ulong dead, int playerCount, out double[] player, out double[] opponent, double trials)
        {
            double[] won = new double[9], lost = new double[9];
            int total = Trials(pocket, board, dead, playerCount, trials, (mine, best, equal) =>
            {
                if (mine != best)
                {
                    (mine > best ? won : lost)[Math.Max(mine, best) >> 20]++;
                }
            });
            player = Array.ConvertAll(won, x => x / total);
            opponent = Array.ConvertAll(lost, x => x / total);
        }

        /// <summary>
        /// The share of trials random deals the player wins against numOpponents random hands. A
        /// tie among k best hands (the player's included) counts 1/k, so a two-way tie counts half.
        /// </summary>
        public static double WinOdds(ulong pocket, ulong board, ulong dead, int numOpponents, int trials)
        {
            double won = 0;
            int total = Trials(pocket, board, dead, numOpponents, trials, (mine, best, equal) => won += mine >= best ? 1.0 / (equal + 1) : 0);
            return won / total;
        }

        // Calls visit(player's value, best opponent value, opponents equal to the player) per deal.
        private static int Trials(ulong pocket, ulong board, ulong dead, int opponents, double trials, Action<int, int, int> visit)
        {
            var known = new ulong[opponents + 1];
            var hands = new ulong[opponents + 1];
            known[0] = pocket;
            ulong[] deck = Deck(pocket | board | dead);
            var rng = new Random();
            int total = Math.Max(1, (int)trials);
            for (int t = 0; t < total; t++)
            {
                Deal(known, board, 5, deck, rng, hands);
                int mine = Evaluate(hands[0]), best = -1, equal = 0;
                for (int i = 1; i < hands.Length; i++)
                {
                    int v = Evaluate(hands[i]);
                    best = Math.Max(best, v);
                    equal += v == mine ? 1 : 0;
                }
                visit(mine, best, equal);
            }
            return total;
        }

        // Scores one outcome: the single best hand wins, several equal best hands tie.
        private static void Score(ulong[] hands, int[] values, long[] wins, long[] ties, long[] types)
        {
            int best = -1, sharing = 0;
            for (int i = 0; i < hands.Length; i++)
            {
                int v = values[i] = Evaluate(hands[i]);
                types[i] += v >> 20;
                sharing = v > best ? 1 : v == best ? sharing + 1 : sharing;
                best = Math.Max(best, v);
            }
            for (int i = 0; i < hands.Length; i++)
            {
                if (values[i] == best)
                {
                    (sharing == 1 ? wins : ties)[i]++;
                }
            }
        }

        private static ulong[] Deck(ulong used)
        {
            var deck = new ulong[52 - PopCount(used & 0x1FFF1FFF1FFF1FFF)];
            int k = 0;
            for (int bit = 0; bit < 64; bit++)
            {
                if ((bit & 15) < 13 && (used >> bit & 1) == 0)
                {
                    deck[k++] = 1UL << bit;
                }
            }
            return deck;
        }

        private static void ForEachBoard(ulong[] deck, int start, int need, ulong board, Action<ulong> visit)
        {
            if (need <= 0)
            {
                visit(board);
                return;
            }
            for (int i = start; i <= deck.Length - need; i++)
            {
                ForEachBoard(deck, i + 1, need - 1, board | deck[i], visit);
            }
        }

        // Fills the board and each pocket (hands[i] = pocket i plus board) with random deck cards.
        private static void Deal(ulong[] known, ulong board, int boardSize, ulong[] deck, Random rng, ulong[] hands)
        {
            int left = deck.Length;
            for (int k = PopCount(board); k < boardSize; k++)
            {
                board |= Draw(deck, ref left, rng);
            }
            for (int i = 0; i < known.Length; i++)
            {
                ulong h = known[i];
                for (int k = PopCount(h); k < 2; k++)
                {
                    h |= Draw(deck, ref left, rng);
                }
                hands[i] = h | board;
            }
        }

        private static ulong Draw(ulong[] deck, ref int left, Random rng)
        {
            int j = rng.Next(left--);
            (deck[j], deck[left]) = (deck[left], deck[j]);
            return deck[left];
        }

        // Ranks 5 to 7 cards: hand type << 20, then the deciding ranks, 4 bits each, highest first.
        private static int Evaluate(ulong cards)
        {
            int c = (int)cards & 0x1FFF, s = (int)(cards >> 16) & 0x1FFF, d = (int)(cards >> 32) & 0x1FFF, h = (int)(cards >> 48) & 0x1FFF;
            int one = c | s | d | h;
            int two = (c & s) | (d & h) | ((c | s) & (d | h));
            int three = (c & s & (d | h)) | (d & h & (c | s));
            int four = c & s & d & h;
            int flush = 0, top;
            for (int shift = 0; shift < 64; shift += 16)
            {
                int suit = (int)(cards >> shift) & 0x1FFF;
                flush = PopCount((uint)suit) >= 5 ? suit : flush;
            }
            if (flush != 0 && (top = Straight(flush)) >= 0)
            {
                return 8 << 20 | top;
            }
            if (four != 0)
            {
                top = High(four);
                return 7 << 20 | top << 4 | High(one & ~(1 << top));
            }
            if (three != 0 && (two & ~(1 << High(three))) != 0)
            {
                top = High(three);
                return 6 << 20 | top << 4 | High(two & ~(1 << top));
            }
            if (flush != 0)
            {
                return 5 << 20 | Top(flush, 5);
            }
            if ((top = Straight(one)) >= 0)
            {
                return 4 << 20 | top;
            }
            if (three != 0)
            {
                top = High(three);
                return 3 << 20 | top << 8 | Top(one & ~(1 << top), 2);
            }
            if (PopCount((uint)two) >= 2)
            {
                top = Top(two, 2);
                return 2 << 20 | top << 4 | High(one & ~(1 << (top >> 4) | 1 << (top & 15)));
            }
            if (two != 0)
            {
                top = High(two);
                return 1 << 20 | top << 12 | Top(one & ~(1 << top), 3);
            }
            return Top(one, 5);
        }

        // The highest straight in a rank mask as 0 (the wheel, A-2-3-4-5) to 9 (ten to ace), or -1.
        private static int Straight(int ranks)
        {
            int x = ranks << 1 | (ranks >> 12 & 1);
            x &= x >> 1 & x >> 2 & x >> 3 & x >> 4;
            return x == 0 ? -1 : High(x);
        }

        private static int High(int mask)
        {
            return Log2((uint)mask);
        }

        // The k highest ranks of mask, 4 bits each, highest first.
        private static int Top(int mask, int k)
        {
            int packed = 0;
            for (; k > 0; k--)
            {
                int r = High(mask);
                packed = packed << 4 | r;
                mask &= ~(1 << r);
            }
            return packed;
        }
    }
}
