/*
 * Holds one player's card slots in the UI and reads them back as Card values. CheckSlots rebuilds
 * Gamecards and cards from whichever slots hold a child, and AllSlotsFilled, hasChanged, Count and
 * ResetCards work on the cards array it last built. Update fades and destroys the object once
 * MarkedForDestroy is set, and mirrors Manager.callOdsThreadRunning onto the Loader. The remaining
 * methods set the win and tie texts and their alpha, move cards into other slots and restore
 * colorShow's starting colour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace chanceCalc
{
    public class PlayerCard : MonoBehaviour
    {

        public GameCard[] Gamecards = new GameCard[2];
        public Slot[] slots;
        public Text Wins;
        public Text Wins_Text;
        public Text Ties;
        public Text Ties_Text;
        public Text You;
        public Image colorShow;
        public Card[] cards;

        public bool MarkedForDestroy;
        private float DestoryTime;
		protected Color startCol;
        public void OnEnable()
        {
            if (MarkedForDestroy)
            {
                // Starting at 0.9 means only the last tenth of the fade is shown. Alpha starts at
                // 0.1, and at 4 units per second it passes 1 after about 0.025 s.
                DestoryTime = 0.9f;
            }
        }

        private void Start()
        {
            if (colorShow)
            {
                // Kept so that ResetColor can put the colour back.
                startCol = colorShow.color;
            }
        }

		[SerializeField]
		protected GameObject Loader;

        protected virtual void Update()
        {
            if (MarkedForDestroy)
            {
                Destory_f();
            }
            // SetActive is only called when the Loader's state differs from the flag.
            if (Loader && Manager.callOdsThreadRunning != Loader.activeSelf)
            {
                Loader.SetActive(Manager.callOdsThreadRunning);
            }
        }
        private void Destory_f()
        {
            // Unity defers Destroy until the end of the frame, so the CanvasGroup lines below
            // still run this frame. They need a CanvasGroup on the same object.
            if (DestoryTime > 1f)
            {
                Destroy(this.gameObject);
            }
            GetComponent<CanvasGroup>().alpha = 1f - DestoryTime;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            GetComponent<CanvasGroup>().interactable = false;
            // Counting from 0, a full fade at 4 × deltaTime per frame would take 0.25 s.
            DestoryTime += Time.deltaTime * 4f;
        }

        public void setText(string winsText, string tiesText)
        {
            if (Wins)
            {
                Wins.text = winsText;
            }
            if (Ties)
            {
                Ties.text = tiesText;
            }
        }

        public void ChangeCardParents(Slot[] newSlots)
        {
            // If there are fewer new slots than game cards, nothing moves. Empty entries in
            // Gamecards are skipped.
            if(newSlots.Length < Gamecards.Length)
            {
                return;
            }

            for (int i = 0; i < Gamecards.Length; i++)
            {
                if(Gamecards[i])
                    Gamecards[i].transform.SetParent(newSlots[i].slot);
            }
        }

        public void UpdateAlpha(float v, bool hideText = false, bool forceUpdate = false)
        {
            if (Wins)
            {
                var col = Wins.color;
                // Alpha changes only when hiding text that is still visible, when showing text
                // that is not fully opaque, or when forceUpdate is set. For example, hideText true
                // with alpha already 0 leaves it as it is. Wins_Text is given the same colour.
                if ((hideText && col.a > 0f) || (!hideText && col.a < 1f) || forceUpdate)
                {
                    col = new Color(col.r, col.g, col.b, v);
                }
                Wins.color = col;
                if (Wins_Text)
                {
                    Wins_Text.color = col;
                }
            }
            if (Ties)
            {
                var col2 = Ties.color;
                // This applies the same rule as for Wins. Regrouping forceUpdate inside the
                // parentheses does not change the result.
                if ((hideText && col2.a > 0f) || (!hideText && col2.a < 1f || forceUpdate))
                {
                    col2 = new Color(col2.r, col2.g, col2.b, v);
                }
                Ties.color = col2;
                if (Ties_Text)
                {
                    Ties_Text.color = col2;
                }
            }

        }

        public void UpdateYouAlpha(float v, bool hideMode = false)
        {
            if (You) {
                if (hideMode) {
                    // In hide mode, an alpha already below 0.01 is left untouched. In every other
                    // case the alpha is set to v.
                    if (You.color.a < 0.01f) {
                        return;
                    }
                }
                Color col = You.color;
                You.color = new Color(col.r, col.g, col.b, v);
            }
        }

        /// <summary>
        /// Checkss the slots for a card equipt and returns true if all 
        /// slots are filled.
        /// </summary>
        /// <returns><c>true</c>, if the card was equiptted
        /// <c>false</c>, if the card was not equiptted.</returns>
        public virtual bool CheckSlots()
        {
			// Gamecards and cards are replaced with new arrays sized to slots, so their length
			// follows slots and not the two-entry default. A filled slot takes its first child's
			// GameCard and resets its ItemDrag scale. An empty slot clears slot.card and makes the
			// result false.
			int Slots = slots.Length;
            Gamecards = new GameCard[Slots];
            bool AllcardsInSlots = true;
            cards = new Card[Slots];
            for (int i = 0; i < Slots; i++)
            {
                if (slots[i].HasCard())
                {
                    slots[i].card = slots[i].slot.GetChild(0).GetComponent<GameCard>();
                    Gamecards[i] = slots[i].card;
                    Gamecards[i].mover.ResetScale();
                }
                else {
                    slots[i].card = null;
                    AllcardsInSlots = false;
                }
            }

            // Empty slots map to Card.None, so cards ends up with one entry per slot.
            Card[] card = new Card[Slots];
			for (int i = 0; i < Slots; i++)
            {
                card[i] = Card.None;
            }

            for (int i = 0; i < Slots; i++)
			{
                if (Gamecards[i])
                {
                    card[i] = Gamecards[i].card;
                }
                else
                {
                    card[i] = Card.None;
                }
            }
            cards = card;
            return AllcardsInSlots;
        }

        public bool AllSlotsFilled()
        {
            // The returned flag is ignored. The cards snapshot is scanned for Card.None instead,
            // and with zero slots the method returns true.
            CheckSlots();
            for (int i = 0; i < cards.Length; i++)
            {
                if(cards[i] == Card.None)
                {
                    return false;
                }
            }
            return true;
        }

        public virtual bool hasAcard()
        {
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i].HasCard())
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool hasChanged()
        {
			int Slots = slots.Length;
            // With no earlier snapshot, any filled slot counts as a change.
            if (cards == null)
            {
                return hasAcard();
            }
            // This keeps the old snapshot, because CheckSlots assigns a new array. For example,
            // old {X, None} against new {X, Y} returns true at index 1.
            Card[] after = cards;
            CheckSlots();
            if (after.Length > 0)
            {
                for (int i = 0; i < Slots; i++)
                {
                    if (after[i] != cards[i])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void ResetCards()
        {
            // Each non-None card from the last snapshot is handed back to Manager.ResetCard as its
            // int value.
            foreach (Card card in cards)
            {
                if (card != Card.None)
                {
                    Manager.instance.ResetCard((int)card);
                }
            }
        }

        public int Count()
        {
            int count = 0;
            // This counts the non-None entries of the last snapshot, e.g. {X, None} gives 1.
            foreach (Card card in cards)
            {
                if (card != Card.None)
                {
                    count++;
                }
            }
            return count;
        }

        public void ResetColor()
        {
            if (colorShow)
            {
                colorShow.color = startCol;
            }
        }
    }
}
