/*
 * Extends PlayerCard with blinking borders under the slots and a player type. Each frame it counts
 * each slot's children, and when a count changes it shows the border of every slot whose count
 * isn't exactly 1, or hides all borders for a who-type player with no card. It then pulses the
 * border colours between white and animationColor. Split players drive the Loader from
 * Manager.SplitOddsThreadIsRunning, and other types defer to PlayerCard.Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace chanceCalc
{
    public class Splitoddsplayer : PlayerCard
    {

        private bool UpDown;
        private float clock;
        [SerializeField]
        private Color animationColor = Color.white;
        [SerializeField]
        private float AnimationSpeed = 1f;
        [SerializeField]
        protected Image[] redBorder;
        private int[] slotChildCount;
        public playerType PlayerType;

        private void OnEnable()
        {
            CheckSlots();
            // The counts start at -1, which no child count can equal. The first Update therefore
            // finds a change in every slot and sets the borders.
            slotChildCount = new int[slots.Length];
            for (int i = 0; i < slotChildCount.Length; i++)
            {
                slotChildCount[i] = -1;
            }
        }

        private void preSlotChecker()
        {
            bool changed = false;
            for (int i = 0; i < slotChildCount.Length; i++)
            {
                if(slots[i].slot.transform.childCount != slotChildCount[i])
                {
                    changed = true;
                    slotChildCount[i] = slots[i].slot.transform.childCount;
                }
            }

            if (changed)
            {
                checkslotHasCards();
            }
        }

        private void checkslotHasCards()
        {
            if(PlayerType == playerType.who && !hasAcard())
            {
                for (int i = 0; i < redBorder.Length; i++)
                {
                    redBorder[i].gameObject.SetActive(false);
                }
            }
            else {
                for (int i = 0; i < slotChildCount.Length; i++)
                {
                    // Exactly one child counts as filled. An empty slot, or one holding more than
                    // one child, shows its border. redBorder is indexed by slot here.
                    if (slotChildCount[i] == 1)
                    {
                        redBorder[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        redBorder[i].gameObject.SetActive(true);
                    }
                }
            }
        }

        protected override void Update()
        {
            
            preSlotChecker();
            for (int i = 0; i < redBorder.Length; i++)
            {
                if (UpDown)
                {
                    redBorder[i].color = Color.Lerp(Color.white, animationColor, clock);
                }
                else
                {
                    redBorder[i].color = Color.Lerp(animationColor, Color.white, clock);
                }
            }
            // clock runs from 0 to 1 at AnimationSpeed per second, and then the direction flips.
            // At speed 1, each half of the pulse lasts about one second.
            if (clock >= 1f)
            {
                UpDown = !UpDown;
                clock = 0f;
            }
            else {
                clock += Time.deltaTime * AnimationSpeed;
            }
            // Split players skip base.Update, so the MarkedForDestroy fade does not run for them.
            if(PlayerType == playerType.split)
            {
                if (Loader && Manager.SplitOddsThreadIsRunning != Loader.activeSelf)
                {
                    Loader.SetActive(Manager.SplitOddsThreadIsRunning);
                }
            }
            else { base.Update(); }
        }
    }
}
