/*
 * Shows one playing card as a UI image. SetCard casts an int to a Card, names the GameObject after
 * it, and loads a rank sprite and a suit sprite from Resources using the position
 * CardHelper.GetCardPos returns.
 */
using UnityEngine;
using UnityEngine.UI;

namespace chanceCalc
{
    [RequireComponent(typeof(ItemDrag))]
    [RequireComponent(typeof(Image))]
    public class GameCard : MonoBehaviour{

        public ItemDrag mover;
		public Card card = Card.None;

        [SerializeField]
        private Image NumberCard;
        [SerializeField]
        private Image Suit;



        /// <summary>
        /// Sets the card in the game
        /// </summary>
        /// <param name="value"> card value </param>
        /// <param name="icon"> image of the card </param>
        public void SetCard(int value, Sprite icon = null)
        {
			card = (Card)value;
            // mover is only filled once SetCard has run, so PlayerCard.CheckSlots relies on
            // SetCard having been called first.
            mover = GetComponent<ItemDrag>();
            this.gameObject.name = card.ToString();
            SetImg(CardHelper.GetCardPos(card));
        }

        

        private void SetImg(Vector2 card)
        {
            NumberCard.sprite = Resources.Load("Cards/card-" + ((int)card.x).ToString(), typeof(Sprite)) as Sprite;
            // A suit index below 2, e.g. 0 or 1, tints the rank with Manager.instance.black; 2 and
            // above use red.
            if (card.y < 2)
            {
                NumberCard.color = Manager.instance.black;
            }
            else
            {
                NumberCard.color = Manager.instance.red;
            }
            Suit.sprite = Resources.Load ("Cards/suit-" + ((int)card.y).ToString (), typeof(Sprite)) as Sprite;
        }
    }
}
