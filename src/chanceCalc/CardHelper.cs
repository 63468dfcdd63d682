using System;
using HoldemHand;
using UnityEngine;

namespace chanceCalc
{
    public static class CardHelper
    {
        public class DataOut
        {
            public long[] wins;
            public long[] ties;
            public long count;

            public DataOut(long[] wins, long[] ties, long count)
            {
                this.wins = wins;
                this.count = count;
                this.ties = ties;
            }
        }

        /// <summary>
        /// Returns win/tie chances for all players based on the Hand and Board cards. Iterates through all possibe outcomes
        /// </summary>
        /// <param name="_players"> A string Array of the players' hands.</param>
        /// <param name="_board"> A string converted card string: "ah js" -> board cards AceHearts and JacckSpades.</param>
        /// <returns> double[2, number of players] where double[0,x] is win chance from 0 to 1 and double[1,x] is tie chance from 0 to 1</returns>
        public static double[,] Getchance(string[] _players, string _board)
        {
            int _numOfPlayers = _players.Length;
            var wins = new long[_numOfPlayers];
            var ties = new long[_numOfPlayers];
            var expHandValues = new long[_numOfPlayers];

            long count = 0;

            // The library fills wins, ties and count in place; each array has one slot per player.
            Hand.CustomWinOdds(_players, _board, "", wins, ties, expHandValues, ref count, 7);

            // An empty player array gives zero-length arrays, and the caller gets a 0x0 result.
            if (wins.Length > 0)
			{
                double[,] chances = new double[2, _numOfPlayers];

                for (var i = 0; i < _numOfPlayers; i++)
                {
                    // Rounds to four decimals, e.g. 1234 wins out of 5000 outcomes gives 0.2468.
                    chances[0, i] = Mathf.RoundToInt((float)((double)wins[i] / count) * 10000f) / 10000d;  // win chance as double from 0 to 1
                    chances[1, i] = Mathf.RoundToInt((float)((double)ties[i] / count) * 10000f) / 10000d;  // tie chance as double from 0 to 1
                }
                return chances;
			}
            else
			{
                return new double[0, 0];
			}
        }

        public static double[] getOdds(string playerHand, string board, string dead, int NumberofPlayers, ref double playerwins)
        {
            double[] usNoHand = new double[9];
            double[] noUsHand = new double[9];
            double totalHands = 2000;


            // The arrays set up above are replaced by the out values.
            Hand.DetailedOddsWithMultiplePlayers(
                Hand.ParseHand(playerHand),
                Hand.ParseHand(board),
                Hand.ParseHand(dead),
                NumberofPlayers,
                out usNoHand,
                out noUsHand,
                totalHands); // Custom Odds

            // playerwins comes from a separate WinOdds call, not from the returned array.
            playerwins = Hand.WinOdds(
     Hand.ParseHand(playerHand),
     Hand.ParseHand(board),
     Hand.ParseHand(dead),
     NumberofPlayers,
     800);

            return usNoHand;
        }

        /// <summary>
        /// Converts a Vector position to a string format used in Hand values
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static string ParishCardPos(Vector2 pos)
        {
            string _hand = string.Empty;
            // (-1,-1) is what GetCardPos returns for Card.None, so an empty slot gives no text.
            if (pos == new Vector2(-1, -1))
            {
                return string.Empty;
            }

            var digit = (int)pos.x;
            var suit = (int)pos.y;
            // Rank index 0 to 12 maps to 2 through ace. A value outside that range adds no rank
            // letter.
            switch (digit)
            {
                case 0:
                    _hand += "2";
                    break;
                case 1:
                    _hand += "3";
                    break;
                case 2:
                    _hand += "4";
                    break;
                case 3:
                    _hand += "5";
                    break;
                case 4:
                    _hand += "6";
                    break;
                case 5:
                    _hand += "7";
                    break;
                case 6:
                    _hand += "8";
                    break;
                case 7:
                    _hand += "9";
                    break;
                case 8:
                    _hand += "t";
                    break;
                case 9:
                    _hand += "j";
                    break;
                case 10:
                    _hand += "q";
                    break;
                case 11:
                    _hand += "k";
                    break;
                case 12:
                    _hand += "a";
                    break;
                default:
                    break;
            }
            // Suit index 0 to 3 maps to c, s, d, h. For example, (12,3) gives "ah".
            switch (suit)
            {
                case 0:
                    _hand += "c";
                    break;
                case 1:
                    _hand += "s";
                    break;
                case 2:
                    _hand += "d";
                    break;
                case 3:
                    _hand += "h";
                    break;
                default:
                    break;
            }
            return _hand;
        }

        /// <summary>
        /// Gets a card pos where x is digit and y is card type: cords
        /// </summary>
        /// <param name="card"></param>
        /// <returns> Vector2(x,y) where x is the digit and the y is the card type </returns>
        public static Vector2 GetCardPos(int card)
        {
            // Index 0 to 51 splits into rank = card % 13 and suit = card / 13, e.g. 51 gives
            // (12,3).
            return new Vector2(card % 13, Mathf.Floor(card / 13));
        }

        public static Vector2 GetCardPos(Card card)
        {
            if (card == Card.None) { return new Vector2(-1, -1); }
            else { return new Vector2((int)card % 13, Mathf.Floor((int)card / 13)); }
        }

        public static string ConverHand(Card[] cards)
        {
            if (cards.Length <= 0) return string.Empty;    // Cant convert an empty card set

            string _hand  = string.Empty;
            string current = string.Empty;
            int size = cards.Length;

            // The first card is added without a check. If it is empty, the check below keeps out a
            // leading space.
            _hand += ParishCardPos(GetCardPos(cards[0]));

            for (var i = 1; i < size; i++)
            {
                current = ParishCardPos(GetCardPos(cards[i]));
                if (current != string.Empty)
				{
                    if (_hand != string.Empty)
                    {
                        _hand += " "; // Space is added if it is not an empty card
                    }

                    _hand += current;
				}
            }

            // Only a two-card set with no real cards returns "NOT". Other empty sets return an
            // empty string.
            if (_hand == string.Empty && cards.Length == 2)
			{
                return "NOT";	// Means that no cards on the table
			}
            else
			{
                return _hand;
			}
        }
        private static string FormatPercent(double v)
        {
            // 0.1234 shows as "12.3%". Anything above zero but under 1% shows as "<1%".
            if (v == 0.0) return "n/a";

            else if ((v * 100.0) >= 1.0) return String.Format("{0:##0.0}%", v * 100.0);
            else return "<1%";


        }
    }
}
