/*
 * Defines plain enums for playing cards, slot kinds and player kinds, with no behavior of their
 * own.
 */
using UnityEngine;

namespace chanceCalc {
    /// <summary>
    /// Cards are numbered suit by suit, 13 per suit, with ranks rising from 2 to Ace, so value / 13
    /// gives the suit block and value % 13 gives the rank: Diamonds_Jack is 35, 35 / 13 = 2 (third
    /// block, Diamonds) and 35 % 13 = 9 (Jack).
    /// </summary>
    public enum Card {
        Clubs_2,//       0
        Clubs_3,//       1
        Clubs_4,//       2
        Clubs_5,//       3
        Clubs_6,//       4
        Clubs_7,//       5
        Clubs_8,//       6
        Clubs_9,//       7
        Clubs_10,//      8   
        Clubs_Jack,//    9
        Clubs_Queen,//   10   
        Clubs_King,//    11    
        Clubs_Ace,//     12
        Spades_2,//      13    
        Spades_3,//      14    
        Spades_4,//      15   
        Spades_5,//      16   
        Spades_6,//      17  
        Spades_7,//      18  
        Spades_8,//      19  
        Spades_9,//      20   
        Spades_10,//     21     
        Spades_Jack,//   22   
        Spades_Queen,//  23   
        Spades_King,//   24   
        Spades_Ace,//    25    
        Diamonds_2,//    26  
        Diamonds_3,//    27  
        Diamonds_4,//    28   
        Diamonds_5,//    29   
        Diamonds_6,//    30    
        Diamonds_7,//    31    
        Diamonds_8,//    32    
        Diamonds_9,//    33    
        Diamonds_10,//   34     
        Diamonds_Jack,// 35 
      Diamonds_Queen,// 36 
      Diamonds_King,// 37 
      Diamonds_Ace,// 38 
      Hearts_2,// 39 
      Hearts_3,// 40  
      Hearts_4,// 41  
      Hearts_5,//    42    
      Hearts_6,//       43  
      Hearts_7,//        44  
      Hearts_8,//        45   
      Hearts_9,//        46    
      Hearts_10,//      47   
      Hearts_Jack,//     48   
      Hearts_Queen,//    49    
      Hearts_King,//     50    
      Hearts_Ace,//      51  
      /// <summary>
      /// None takes 52, one past the last real card, so a range check of 0 to 51 excludes it.
      /// </summary>
      None      //    52  
  }

  /// <summary>
  /// Members take the default values 0 to 3 in declared order.
  /// </summary>
  public enum SlotType {
    Player,
    otherPlayer,
    Table,
    Trunk
  }

  public enum playerType {
    normal,
    split,
    who
}

}
