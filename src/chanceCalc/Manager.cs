/*
 * Drives the odds screen: Start builds the trunk slots from the card trunk, and Update watches the
 * drag and move flags. Every 0.1 s, once nothing is moving and onHasChanged has flagged a change,
 * Update calls doUpdate. doUpdate either fades the panels back to neutral through playerReset or
 * schedules CalculateNormalOdds or getoddsSplit, which queue an OddsJob or GetSplitOddsJob on
 * ThreadManager. Coroutines poll each job every frame, cancel it when a newer change sets
 * UpdatePersentage, and draw finished results through oddsGraphics or SplitOddsGraphics. The
 * static busy flags allow one calculation of each kind at a time and hold back the fade-in
 * coroutines until the result is in.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace chanceCalc
{
    /// <summary>
    /// Pairs a trunk slot transform with its card; fillCardTrunk passes slot index i to that card's
    /// SetCard, and Update later picks a card's slot by indexing slots with (int)card.card.
    /// </summary>
    [Serializable]
    public class Slot
    {
        public Transform slot;
        public SlotType type;
        public GameCard card;

        public Slot(Transform _slot, SlotType _type, GameCard _card)
        {
            slot = _slot;
            type = _type;
            card = _card;
        }

        /// <summary>
        /// Acts only when the slot has no child: a missing transform returns at once, and an empty
        /// slot calls moveToZero(true, true) on its ItemSlot.
        /// </summary>
        public void ResetCard()
        {
            if (!slot)
            {
                return;
            }
            if (slot.childCount == 0)
            {
                slot.GetComponent<ItemSlot>().moveToZero(true, true);
            }
        }



        /// <summary>
        /// Unlike ResetCard there is no null check here, so slot must be assigned before this is
        /// called.
        /// </summary>
        public bool HasCard()
        {
            if (slot.childCount > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Holds the UI objects of one view; OpenLayout turns off Center, Bottom and Exstras on every
    /// block and then turns on the chosen block's.
    /// </summary>
    [Serializable]
    public class LayoutBlock
    {
        public GameObject Center;
        public GameObject Bottom;
        public Transform PlayerPos;
        public GameObject[] Exstras;

        public void SetExstras(bool value)
        {
            foreach (var obj in Exstras)
            {
                obj.SetActive(value);
            }
        }
    }

    public class Manager : MonoBehaviour, IHasChanged
    {
        /// <summary>
        /// Static copy of _movingCardParent, set in Start and OnEnable so code without the instance
        /// can reach it; Reset restores it if it has become null or destroyed.
        /// </summary>
        public static Transform MovingCardParent;
        public static Manager instance;

        /// <summary>
        /// Busy flags, set when waitForOdds or SplitOddsThread starts a job and cleared when it
        /// ends; while a flag is set, new requests of that kind are dropped and the fade coroutines
        /// wait before fading back in.
        /// </summary>
        public static bool callOdsThreadRunning = false;
        public static bool SplitOddsThreadIsRunning = false;

        [SerializeField]
        private Transform _movingCardParent;





        [SerializeField]
        private Transform cardTrunkTransfrom;
        [SerializeField]
        private Transform PlayerListParent;

        [SerializeField]
        private Slot[] slots;

        [SerializeField]
        private List<PlayerCard> players = new List<PlayerCard>();

        [SerializeField]
        private Splitoddsplayer splitOddsPlayer;
        [SerializeField]
        private Text[] chanceTextFields;



        [SerializeField]
        private Text NoOfPlayers;
        [SerializeField]
        private ScalerImage[] chanceImages;

        [SerializeField]
        private PlayerCard board;


        [SerializeField]
        private LayoutBlock[] layout;

        [SerializeField]
        private GameObject PlayerParent;

        [SerializeField]
        private GameObject AntiStacker;

        /// <summary>
        /// Latched in Update when a drag or card move is seen, and cleared after the post-drag slot
        /// cleanup, so the cleanup runs once per move.
        /// </summary>
        private bool CardsUpdated;

        /// <summary>
        /// Recalculation request: set by onHasChanged, AddPlayer, RemovePlayer and Reset and
        /// consumed by Update; the job-polling coroutines also read it as the signal to cancel a
        /// running job whose result is now stale.
        /// </summary>
        private bool UpdatePersentage = false;
        /// <summary>
        /// Set after player-count, layout or reset changes so APlayerHasChanged reports a change;
        /// doUpdate clears it once it has scheduled a calculation.
        /// </summary>
        private bool forceUpdate = false;


        /// <summary>
        /// Seconds until Update next checks for a request; counts down by Time.deltaTime and is
        /// re-armed to 0.1, while AddPlayer and RemovePlayer use 0.3 to give the new layout time.
        /// </summary>
        private float UpdateClock = 1;
        /// <summary>
        /// Set after SplitOddsGraphics draws bars, so doUpdate fades the bars to zero only once
        /// after the split hand stops being full.
        /// </summary>
        private bool SplitOddsImagesChanged = false;

        /// <summary>
        /// Outcome of the last job that reached finishedJobs; fadePersentagsNormal uses it to
        /// choose which fade-out and fade-in to run.
        /// </summary>
        private bool jobWasCancelled = false;

        /// <summary>
        /// Layout index set by OpenLayout; doUpdate runs split odds for 1 and normal odds for any
        /// other value.
        /// </summary>
        private int current = 0;

        /// <summary>
        /// Makes overlapping playerReset calls do nothing while one is still fading.
        /// </summary>
        bool PlayerResetRunning = false;





        public Color red = Color.white;
        public Color black = Color.white;

        public Color ResetColor = new Color(133, 133, 133);

        /// <summary>
        /// Indexed by the rounded 0–7 level from GetColourLevel, so showing the top level needs
        /// eight entries; setColor skips levels past the end.
        /// </summary>
        [SerializeField]
        private Color[] WinChanceColours;


        void Awake()
        {
            Application.runInBackground = true;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = 48;
        }

        /// <summary>
        /// instance and MovingCardParent are set before anything else uses them, and fillCardTrunk
        /// must run before Reset because Reset walks slots.
        /// </summary>
        void Start()
        {
            instance = this;
            MovingCardParent = _movingCardParent;
            fillCardTrunk();

            this.onHasChanged();

            NoOfPlayers.text = players.Count.ToString() + " X";



            // Guarantees players[0] exists for the scaling below; in that case the 1.4 enlargement
            // overrides the scale that AddPlayer just set.
            if (players.Count == 0)
                AddPlayer();

            // A lone player is shown enlarged; AddPlayer sets it back to normal size and
            // RemovePlayer enlarges it again.
            players[0].transform.localScale = Vector3.one * 1.4f;

            foreach (ScalerImage g in chanceImages)
                g.UpdateImage(0, Color.white,0);

            foreach (Text g in chanceTextFields)
                g.text = string.Empty;


            Reset();

            ((RectTransform)PlayerParent.transform).anchoredPosition = new Vector2(-2000, 0);



        }


        // Update is called once per frame
        void Update()
        {

            // A drag or move seen in any frame latches CardsUpdated, so the cleanup below still
            // runs in the frame where the drag has ended but the card is still moving.
            if (CardsUpdated == false)
            {
                if (ItemDrag.Dragging == true || ItemSlot.movingObject == true)
                {
                    CardsUpdated = true;
                }
            }

            if (CardsUpdated == true)
            {
                // The cleanup runs after release while a card is settling: grids come back on for
                // slots that are not animating, and a slot with more than one child sends
                // moveToZero(false) to its own card's StartSlot once per child.
                if (ItemDrag.Dragging == false && ItemSlot.movingObject == true)
                {

                    foreach (Slot s in slots)
                    {
                        ItemSlot item = s.slot.GetComponent<ItemSlot>();

                        if (item.movingRunnin == false)
                        {
                            item.grid.enabled = true;
                        }

                        if (s.slot.childCount > 1)
                        {
                            for (int i = 0; i < s.slot.childCount; i++)
                            {
                                s.card.mover.StartSlot.SendMessage("moveToZero", false, SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }


                    // Cards still under the moving-card parent are matched to their trunk slot by
                    // card value; ResetCard moves one back only if that slot is empty.
                    if (_movingCardParent.childCount > 0)
                    {
                        for (int i = 0; i < _movingCardParent.childCount; i++)
                        {
                            GameCard card = _movingCardParent.GetChild(i).GetComponent<GameCard>();
                            slots[(int)card.card].ResetCard();
                        }
                    }
                    CardsUpdated = false;
                }
            }



            // Limits recalculation to one check every 0.1 s and only while nothing is dragged or
            // moving; because onHasChanged re-arms the clock to 0.1, a burst of changes triggers
            // doUpdate about 0.1 s after the last one.
            if (UpdateClock <= 0)
            {
                UpdateClock = 0.1f;
                if (ItemSlot.movingObject == false && ItemDrag.Dragging == false)
                {
                    if (UpdatePersentage == true)
                    {
                        doUpdate();
                        UpdatePersentage = false;
                    }
                }
            }
            UpdateClock -= Time.deltaTime;


        }

        public void OnEnable()
        {
            instance = this;
            MovingCardParent = _movingCardParent;
        }

        void doUpdate()
        {
            // True when the split player holds a card, or when some player holds a card and every
            // player with cards has all slots filled.
            bool exstraOdds = APlayerHasACard();

            // In split layout, bars drawn earlier fade to zero once the split hand is no longer
            // complete.
            if (current == 1)
            {
                if (splitOddsPlayer.AllSlotsFilled() == false && SplitOddsImagesChanged == true)
                {
                    foreach (ScalerImage g in chanceImages)
                        StartCoroutine(g.SmoothImageUpdater(0, Color.white, 0));
                    SplitOddsImagesChanged = false;

                }
            }

            // While cards move or no complete hand exists, every job is cancelled and the panels
            // fade to neutral; playerReset gets true, which keeps the percentage text, whenever
            // some slot still holds a card.
            if (ItemDrag.Dragging == true || ItemSlot.movingObject == true || exstraOdds == false)
            {
                ThreadManager.CancelAll();
                StartCoroutine(playerReset(ASlotHasACard()));
            }
            else 
            {

                // CheckSlots runs on every player; hasAcard is only asked until the first player
                // with a card makes validHand true.
                bool validHand = false;
                for(int i =0; i < players.Count; i++)
                {
                    players[i].CheckSlots();
                    if (validHand == false)
                    {
                        validHand = players[i].hasAcard();
                    }
                }



                // Invoke starts the work 0.1 s later; CalculateNormalOdds and getoddsSplit check
                // the drag state again before doing anything.
                if (current == 1)
                {
                    Invoke("getoddsSplit", 0.1f);
                }
                else if (validHand == true)
                {
                    Invoke("CalculateNormalOdds", 0.1f);
                }

                forceUpdate = false;
            }


        }

        /// <summary>
        /// Only flags a request and re-arms the clock, so Update handles it 0.1 s later and rapid
        /// changes merge into a single calculation.
        /// </summary>
        public void onHasChanged()
        {



            UpdatePersentage = true;
            UpdateClock = 0.1f;
        }

        /// <summary>
        /// Returns at the first change found: split player, board or forceUpdate first, then each
        /// player in order.
        /// </summary>
        bool APlayerHasChanged()
        {
            if (splitOddsPlayer.hasChanged() || board.hasChanged() || forceUpdate == true)
            {
                return true;
            }

            foreach (PlayerCard p in players)
            {
                if (p.hasChanged())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Example: with one full player and a second player holding fewer cards than slots, acard
        /// is true but enough becomes false, so doUpdate fades to neutral instead of calculating;
        /// with no cards at all it also returns false.
        /// </summary>
        bool APlayerHasACard()
        {
            if (splitOddsPlayer.hasAcard())
                return true;


            bool enough = true;
            bool acard = false;

            foreach (PlayerCard p in players)
            {
                if (p.hasAcard())
                {
                    acard = true;
                }

                if (p.hasAcard() && p.AllSlotsFilled() == false)
                {
                    enough = false;
                }
            }

            if (acard == false)
            {
                enough = false;
            }


            return enough;
        }
        /// <summary>
        /// Looser than APlayerHasACard: any card in the split player or in any player slot returns
        /// true, whether or not the hands are complete.
        /// </summary>
        bool ASlotHasACard()
        {
            if (splitOddsPlayer.hasAcard())
                return true;

            foreach (PlayerCard p in players)
            {
                if (p.hasAcard())
                {
                    return true;
                }
            }

            return false;
        }


        public void AddPlayer()
        {
            // At most eight players; further calls do nothing.
            if (players.Count < 8)
            {

                GameObject play = Instantiate(PlayerParent);
                play.transform.SetParent(PlayerListParent);

                play.transform.localScale = Vector3.one;
                RectTransform rect = play.transform as RectTransform;
                rect.anchorMin = rect.anchorMax = new Vector2(1, 0.5f);
                rect.anchoredPosition = new Vector2(1400, 0.0f);
                rect.anchorMin = rect.anchorMax = new Vector2(0.5f, 0.5f);
                players.Add(play.GetComponent<PlayerCard>());
                // The new player starts with the neutral colour, and players[0] goes back to
                // normal size because there are now two or more players.
                play.GetComponent<PlayerCard>().colorShow.color = ResetColor;

                NoOfPlayers.text = players.Count.ToString() + " x";
                players[0].transform.localScale = Vector3.one;

                UpdatePersentage = true;
                forceUpdate = true;
                UpdateClock = 0.3f;

                // If the new player leaves no complete hand, the panels fade to neutral at once
                // instead of waiting for doUpdate.
                if (APlayerHasACard() == false)
                {
                    StartCoroutine(playerReset(ASlotHasACard()));
                }

            }
        }
        public void RemovePlayer()
        {
            // At least one player is always kept; the last player has its cards reset and is
            // marked for destroy before it leaves the list.
            if (players.Count > 1)
            {
                int lastPlayer = players.Count - 1;
                players[lastPlayer].ResetCards();
                players[lastPlayer].MarkedForDestroy = true;
                players.Remove(players[lastPlayer]);
                NoOfPlayers.text = players.Count.ToString() + " x";

                if (players.Count == 1)
                    players[0].transform.localScale = Vector3.one * 1.4f;

                UpdatePersentage = true;
                forceUpdate = true;
                UpdateClock = 0.3f;


                if (APlayerHasACard() == false)
                {
                    StartCoroutine(playerReset(ASlotHasACard()));
                }
            }
        }
        /// <summary>
        /// Sends every trunk card home through ResetCard, fades the split bars to zero, restores
        /// player colours and forces a recalculation; playerReset runs with its default false, so
        /// the percentage texts are reset and faded back in.
        /// </summary>
        public void Reset()
        {

            if (!MovingCardParent)
                MovingCardParent = _movingCardParent;

            foreach (Slot slot in slots)
            {
                slot.ResetCard();
            }

            foreach (ScalerImage chanceImage in chanceImages)
                StartCoroutine(chanceImage.SmoothImageUpdater(0.0f, Color.white,0));
            foreach (PlayerCard p in players)
            {
                p.CheckSlots();
                p.ResetColor();
            }




            UpdatePersentage = true;
            forceUpdate = true;

            StartCoroutine(playerReset());
            splitOddsPlayer.setText(makePlayerText(0), string.Empty);
            board.CheckSlots();
            splitOddsPlayer.CheckSlots();
        }

        /// <summary>
        /// Replaces any inspector value of slots with one entry per trunk child; each child must
        /// have a first child carrying a GameCard, and child order fixes which card value each slot
        /// gets.
        /// </summary>
        private void fillCardTrunk()
        {
            int childCount = cardTrunkTransfrom.childCount;
            slots = new Slot[childCount];
            for (int i = 0; i < childCount; i++)
            {
                slots[i] = new Slot(cardTrunkTransfrom.GetChild(i), SlotType.Trunk, cardTrunkTransfrom.GetChild(i).GetChild(0).GetComponent<GameCard>());
                slots[i].card.SetCard(i, null);
            }
        }
        /// <summary>
        /// value is a slot index, the same index Update derives from a card's value.
        /// </summary>
        public void ResetCard(int value)
        {
            slots[value].ResetCard();
        }

        public void ToggleAntiStack(bool state)
        {
            AntiStacker.SetActive(state);
        }




        /// <summary>
        /// Called through Invoke from doUpdate; a drag or move that started during the 0.1 s delay
        /// cancels the request.
        /// </summary>
        private void CalculateNormalOdds()
        {
            if (ItemDrag.Dragging || ItemSlot.movingObject)
                return;

            StartCoroutine(waitForOdds());
        }

        IEnumerator waitForOdds()
        {
            // A request that arrives while a normal-odds job is running is dropped rather than
            // queued.
            if (callOdsThreadRunning == false)
            {
                StartCoroutine(fadePersentagsNormal());

                callOdsThreadRunning = true;

                // The wait gives the fade-out started above time to finish, since its two loops of
                // six 1/60 s steps take about 0.2 s.
                yield return new WaitForSeconds(0.5f);

                int playerCount = players.Count;


                foreach (PlayerCard player in players)
                    player.CheckSlots();

                board.CheckSlots();

                // HandsString[i] is built from players[i], so result column i belongs to
                // players[i] when oddsGraphics writes it back.
                string boardHand = CardHelper.ConverHand(board.cards);
                string[] HandsString = new string[playerCount];

                for (int i = 0; i < playerCount; i++)
                {
                    HandsString[i] = CardHelper.ConverHand(players[i].cards);
                }

                string job = ThreadManager.addJob(new OddsJob(HandsString, boardHand));





                // Polls once per frame until the job leaves ThreadManager.jobs, is cancelled, or a
                // newer change sets UpdatePersentage.
                while (ThreadManager.jobs.ContainsKey(job) == true && ThreadManager.jobs[job].IsCanceled == false && UpdatePersentage == false)
                {
                    yield return new WaitForEndOfFrame();
                }



                // A newer change makes this result stale, so the job is cancelled and only
                // jobWasCancelled is recorded below.
                if (UpdatePersentage == true)
                {
                    if (ThreadManager.jobs.ContainsKey(job))
                        ThreadManager.jobs[job].cancel();
                }



                yield return new WaitForSeconds(0.1f);

                // Only jobs that reached finishedJobs are read; in both outcomes the job is
                // removed so its key does not stay in ThreadManager.
                if (ThreadManager.finishedJobs.ContainsKey(job) == true)
                {
                    ThreadedJob finishedJob = ThreadManager.finishedJobs[job];

                    if (finishedJob.IsCanceled == false)
                    {
                        oddsGraphics(((OddsJob)finishedJob).OutData);
                        GoogleAnalyticsV3.instance.LogTiming("ThreadTime", (long)finishedJob.ThreadTime("NormalOdds"), "NormalOdds", string.Empty);
                        jobWasCancelled = false;
                    }
                    else
                    {
                        jobWasCancelled = true;
                    }

                    ThreadManager.removeJob(job);
                }


                // Cleared even if the job never reached finishedJobs, so the next request is not
                // blocked.
                callOdsThreadRunning = false;
            }
        }



        /// <summary>
        /// Builds the same inputs as waitForOdds but calls Getchance on the calling thread and
        /// draws the result at once.
        /// </summary>
        void SinglecoreOdds()
        {
            int playerCount = players.Count;


            foreach (PlayerCard player in players)
                player.CheckSlots();

            board.CheckSlots();

            string boardHand = CardHelper.ConverHand(board.cards);
            string[] HandsString = new string[playerCount];

            for (int i = 0; i < playerCount; i++)
            {
                HandsString[i] = CardHelper.ConverHand(players[i].cards);
            }

            oddsGraphics(CardHelper.Getchance(HandsString, boardHand));
        }








        public void getoddsSplit()
        {
            // Nothing runs while cards move or when the split player's CheckSlots returns false.
            if (ItemDrag.Dragging || ItemSlot.movingObject || splitOddsPlayer.CheckSlots() == false)
                return;

            board.CheckSlots();

            // Uses a ThreadManager job when the device reports more than one processor, and
            // computes inline on the main thread otherwise.
            if (SystemInfo.processorCount > 1)
            {
                StartCoroutine(SplitOddsThread());
            }
            else
            {
                SingleCoreSpiltOdds();
            }





        }

        IEnumerator SplitOddsThread()
        {
            // Only one split calculation at a time; a request made while one runs is dropped.
            if (SplitOddsThreadIsRunning == false)
            {
                SplitOddsThreadIsRunning = true;

                StartCoroutine(fadePersentagesSplit());
                string dead = string.Empty;
                // Every player except players[0] counts as dead cards, each hand followed by a
                // space; for three players dead is hand1 + " " + hand2 + " ", and players.Count is
                // still passed as the player count.
                for (int i = 1; i < players.Count; i++)
                {
                    dead += CardHelper.ConverHand(players[i].cards) + " ";
                }


                string job = ThreadManager.addJob(new GetSplitOddsJob(CardHelper.ConverHand(splitOddsPlayer.cards), CardHelper.ConverHand(board.cards), dead, players.Count));





                // Same polling and cancel rule as waitForOdds: wait per frame until the job ends,
                // is cancelled or a newer change arrives.
                while (ThreadManager.jobs.ContainsKey(job) == true && ThreadManager.jobs[job].IsCanceled == false && UpdatePersentage == false)
                {
                    yield return new WaitForEndOfFrame();
                }



                if (UpdatePersentage == true)
                {
                    if (ThreadManager.jobs.ContainsKey(job))
                        ThreadManager.jobs[job].cancel();
                }



                yield return new WaitForSeconds(0.1f);

                // A job that completed is drawn and timed; a cancelled one only sets
                // jobWasCancelled, and both are removed from ThreadManager.
                if (ThreadManager.finishedJobs.ContainsKey(job) == true)
                {
                    ThreadedJob finishedJob = ThreadManager.finishedJobs[job];

                    if (finishedJob.IsCanceled == false)
                    {
                        SplitOddsGraphics(((GetSplitOddsJob)finishedJob).outputValue, ((GetSplitOddsJob)finishedJob).playerwins);
                        GoogleAnalyticsV3.instance.LogTiming("ThreadTime", (long)finishedJob.ThreadTime("SplitOdds"), "SplitOdds", string.Empty);
                        jobWasCancelled = false;
                    }
                    else
                    {
                        jobWasCancelled = true;
                    }

                    ThreadManager.removeJob(job);
                }

                // Cleared even when no finished job was found, so later split requests can run.
                SplitOddsThreadIsRunning = false;
            }
        }

        /// <summary>
        /// Builds the same inputs as SplitOddsThread and computes and draws them on the main
        /// thread.
        /// </summary>
        void SingleCoreSpiltOdds()
        {
            double[] odds;
            string dead;
            double playerWins = 0;
            dead = string.Empty;

            for (int i = 1; i < players.Count; i++)
            {
                dead += CardHelper.ConverHand(players[i].cards) + " ";
            }

            odds = CardHelper.getOdds(CardHelper.ConverHand(splitOddsPlayer.cards), CardHelper.ConverHand(board.cards), dead, players.Count, ref playerWins);
            SplitOddsGraphics(odds, playerWins);
        }


        /// <summary>
        /// Bars are scaled to the largest value: data {0.2, 0.5, 0.3} gives max 0.5 and div 2, so
        /// heights 0.4, 1.0 and 0.6, and colour levels 7×0.4 = 2.8 → 3, 7 and 4.2 → 4.
        /// </summary>
        void SplitOddsGraphics(double[] data, double playerwins)
        {
            // Clears the busy flag here as well, since SingleCoreSpiltOdds draws through this
            // method without SplitOddsThread.
            SplitOddsThreadIsRunning = false;

            int length = data.Length;

            double maxValue = -1;

            for (int i = 0; i < length; i++)
            {
                if (data[i] > maxValue)
                {
                    maxValue = data[i];
                }
            }

            double div = 1.0f / maxValue;

            double[,] colors = GetColourLevel(data);

            for (int i = 0; i < length; i++)
            {
                // Only as many bars as chanceImages holds are drawn, and extra data entries are
                // ignored; each bar also gets the raw value as its third argument.
                if (i < chanceImages.Length && i < colors.GetLength(1) && i < data.Length)
                    StartCoroutine(chanceImages[i].SmoothImageUpdater((float)(div * data[i]), WinChanceColours[(int)Mathf.Round((float)colors[1, i])], data[i]));
            }




            // playerwins is treated as a fraction, so 0.523 is shown as "52,3".
            splitOddsPlayer.setText(makePlayerText(playerwins), string.Empty);

            SplitOddsImagesChanged = true;
            
        }



        void oddsGraphics(double[,] data)
        {
            callOdsThreadRunning = false;



            // The colour level comes from the sum of both rows per player: columns (0.3, 0.1) and
            // (0.5, 0.1) sum to 0.4 and 0.6, which gives levels 7×0.667 ≈ 4.67 → 5 and 7.
            double[,] colors = GetColourLevel(AddArraysUp(data));


            double summit = AddArraysUp(data, 0);
            double HighCard = AddArraysUp(data, 1);


            // Only columns that have both a player and data are drawn, so a player added while the
            // job ran keeps its current text until the next result.
            int runto = 0;
            if (players.Count < data.GetLength(1))
            {
                runto = players.Count;
            }
            else
            {
                runto = data.GetLength(1);
            }


            for (int i =0; i < runto; i++)
            {
                // Both rows hold fractions and are scaled by 100 for makePlayerText2, which
                // expects percent values.
                players[i].setText(makePlayerText2(data[0, i] * 100), makePlayerText2(data[1, i] * 100));
                setColor(players[i], (int)Mathf.Round((float)colors[1, i]));
            }




        }

        /// <summary>
        /// Fades the You overlay out, then the percentages when the last job was not cancelled,
        /// each in six steps from 1.0 to 0 in 0.2 steps, and then forces the percentages to alpha
        /// 0.
        /// </summary>
        IEnumerator fadePersentagsNormal()
        {
            float stepSize = 0.2f;
            for (int i = 5; i >= 0; i--)
            {
                foreach (PlayerCard p in players)
                    p.UpdateYouAlpha(stepSize * i, true);

                yield return new WaitForSeconds(1 / 60.0f);
            }

            if (jobWasCancelled == false)
            {
                for (int i = 5; i >= 0; i--)
                {
                    foreach (PlayerCard p in players)
                        p.UpdateAlpha(stepSize * i, true, false);

                    yield return new WaitForSeconds(1 / 60.0f);
                }
            }


            foreach (PlayerCard p in players)
                p.UpdateAlpha(0, true, false);



            // The fade-in waits until both busy flags clear, which happens once the result has
            // been drawn or the job has ended.
            while (callOdsThreadRunning || SplitOddsThreadIsRunning)
            {
                yield return new WaitForEndOfFrame();
            }


            // After a completed job, the percentages fade in over 21 steps of 0.05; after a
            // cancelled one, over 11 steps of 0.1. Nothing fades in while cards are still moving.
            if (ItemDrag.Dragging == false && ItemSlot.movingObject == false)
            {

                if (jobWasCancelled == false)
                {
                    for (int i = 0; i <= 20; i++)
                    {
                        foreach (PlayerCard p in players)
                        {
                            if (jobWasCancelled)
                            {
                                if (p.You.color.a < 1f)
                                    p.UpdateYouAlpha(stepSize / 4 * i, false);
                            }

                            p.UpdateAlpha(stepSize / 4 * i, false, false);
                        }
                        yield return new WaitForSeconds(1 / 60.0f);
                    }
                }
                else
                {
                    for (int i = 0; i <= 10; i++)
                    {
                        foreach (PlayerCard p in players)
                            p.UpdateAlpha(stepSize / 2 * i, false, false);
                        yield return new WaitForSeconds(1 / 60.0f);
                    }
                }
            }



        }

        /// <summary>
        /// Same pattern for the split layout: bar texts and the split player fade out in six steps,
        /// wait for both jobs to finish, then fade back in over 21 steps.
        /// </summary>
        IEnumerator fadePersentagesSplit()
        {
            float stepSize = 0.2f;
            for (int i = 5; i >= 0; i--)
            {
                foreach (ScalerImage si in chanceImages)
                    si.UpdateTextAlpha(stepSize * i);
                splitOddsPlayer.UpdateAlpha(stepSize * i, true, false);

                yield return new WaitForSeconds(1 / 60.0f);
            }

            foreach (ScalerImage si in chanceImages)
                si.UpdateTextAlpha(0);

            while (callOdsThreadRunning || SplitOddsThreadIsRunning)
            {
                yield return new WaitForEndOfFrame();
            }



            for (int i = 0; i <= 20; i++)
            {
                foreach (ScalerImage si in chanceImages)
                    si.UpdateTextAlpha(stepSize * i);
                splitOddsPlayer.UpdateAlpha((stepSize / 4 * i), false, false);

                yield return new WaitForSeconds(1 / 60.0f);
            }

        }



        /// <summary>
        /// Returns the panels to a neutral state. With HidePersentage false, the You overlay and
        /// the percentages fade out, every player shows "0,0" and an even share, colours reset, and
        /// the percentages fade back in. With true, the texts are kept, the You overlay fades in,
        /// and the percentages end at alpha 0.
        /// </summary>
        IEnumerator playerReset(bool HidePersentage = false)
        {
            if (PlayerResetRunning == false)
            {
                PlayerResetRunning = true;
                float stepSize = 0.2f;
                // Recorded so that a player added or removed during the fade can be detected and
                // its even share recomputed below.
                int playerCountStart = players.Count;
                if (HidePersentage == false)
                {
                    for (int i = 5; i >= 0; i--)
                    {
                        foreach (PlayerCard p in players)
                            p.UpdateYouAlpha(stepSize * i, true);

                        yield return new WaitForSeconds(1 / 60.0f);
                    }

                }

                {
                    for (int i = 5; i >= 0; i--)
                    {
                        foreach (PlayerCard p in players)
                            p.UpdateAlpha(stepSize * i, true, false);

                        splitOddsPlayer.UpdateAlpha(stepSize * i, true, false);

                        yield return new WaitForSeconds(1 / 60.0f);
                    }
                }

                foreach (PlayerCard p in players)
                {
                    if (HidePersentage == false)
                        p.setText("0,0", makePlayerText(1.0f / players.Count));

                    p.colorShow.color = ResetColor;


                }


                if (HidePersentage == true)
                {
                    for (int i = 0; i <= 20; i++)
                    {
                        foreach (PlayerCard p in players)
                            p.UpdateYouAlpha((stepSize / 4 * i), false);

                        yield return new WaitForSeconds(1 / 60.0f);
                    }

                }


                // A 0.4 s pause at neutral before the percentages fade back in.
                yield return new WaitForSeconds(0.4f);

                if (HidePersentage == false)
                {
                    for (int i = 0; i <= 20; i++)
                    {
                        foreach (PlayerCard p in players)
                            p.UpdateAlpha(stepSize / 4 * i, false, false);

                        splitOddsPlayer.UpdateAlpha((stepSize / 4 * i), false, false);

                        // If the player count changed during the fade, every player gets the new
                        // even share and the neutral colour.
                        if (players.Count != playerCountStart)
                        {
                            foreach (PlayerCard p in players)
                            {
                                p.setText("0,0", makePlayerText(1.0f / players.Count));
                                p.colorShow.color = ResetColor;
                            }

                            playerCountStart = players.Count;
                        }

                        yield return new WaitForSeconds(1 / 60.0f);
                    }
                }








                // Sets the final alpha for all players: 0 when the percentages were hidden, 1
                // otherwise.
                if (HidePersentage == true)
                {
                    foreach (PlayerCard p in players)
                        p.UpdateAlpha(0, true, true);
                }
                else
                {
                    foreach (PlayerCard p in players)
                        p.UpdateAlpha(1, false, true);
                }

                PlayerResetRunning = false;
            }


        }

        //Coverts a Double Array to a double array with 2 elements, normalized num, and height.
        double[,] GetColourLevel(double[] input)
        {
            // Row 1 is scaled so the largest input reaches 7: inputs {1, 2, 4} give max 4 and
            // levels 1.75, 3.5 and 7, which callers round to index WinChanceColours.
            double[,] output = new double[2, input.Length];
            int length = input.Length;
            double maxValue = -1;
            for (int i = 0; i < length; i++)
            {
                if (input[i] > maxValue)
                {
                    maxValue = input[i];
                }
            }
            double div = 1.0f / maxValue;
            for (int i = 0; i < length; i++)
            {
                output[0, i] = input[i];
                output[1, i] = 7 * (div * input[i]);
            }

            return output;
        }
        void setColor(PlayerCard player, int height)
        {
            // Levels past the last colour are ignored, and the player keeps its previous colour; a
            // null player or colorShow is also skipped.
            if (height > WinChanceColours.Length - 1)
            {
                return;
            }
            if (player != null)
            {
                if (player.colorShow != null)
                    player.colorShow.color = WinChanceColours[height];
            }
        }

        double[] MultiDiminsionalToSingle(double[,] multi, int index)
        {
            // Copies row index of a [rows, columns] array into a flat array with one entry per
            // column.
            int length = multi.GetLength(1);
            double[] result = new double[length];

            for (int i = 0; i < length; i++)
            {
                result[i] = multi[index, i];
            }

            return result;
        }

        //only works in 2d
        double[] AddArraysUp(double[,] multi)
        {
            // Sums each column over all rows: {{0.3, 0.5}, {0.1, 0.1}} gives {0.4, 0.6}.
            int length = multi.GetLength(1);

            double[] result = new double[length];

            for (int i = 0; i < multi.GetLength(0); i++)
            {
                for (int j = 0; j < length; j++)
                {
                    result[j] += multi[i, j];
                }
            }

            return result;
        }

        double AddArraysUp(double[,] multi, int dimension)
        {
            // Sums one row across all columns.
            int length = multi.GetLength(1);

            double result = 0;

            for (int i = 0; i < length; i++)
            {
                result += multi[dimension, i];
            }

            return result;
        }


        public static string makePlayerText(double v)
        {
            string value = string.Empty;

            // Takes a fraction and rounds it to a percent with one decimal: 0.5234 × 1000 = 523.4,
            // which rounds to 523, divided by 10 is 52.3, so iVal is 52 and valuePart is 3, giving
            // "52,3".
            float tVal = Mathf.Round((float)v * 1000f) / 10f;
            int iVal = Mathf.FloorToInt(tVal);
            int valuePart = Mathf.RoundToInt((tVal - iVal) * 10f);

            // An exact 100 is returned with no decimal part; values at or below zero give "0,0".
            if (iVal == 100)
                return "100";

            if (iVal <= 0)
                value += "0";
            else
                value += iVal.ToString();


            if (valuePart <= 0)
                value += ",0";
            else
                value += "," + valuePart;


            return value;
        }

        public static string makePlayerText2(double v)
        {
            string value = string.Empty;

            // Takes a value already in percent and cuts it to one decimal without rounding: 52.37
            // × 10 = 523.7, floored to 523, gives "52,3".
            float tVal = Mathf.Floor((float)v * 10f) / 10f;
            int iVal = Mathf.FloorToInt(tVal);
            int valuePart = Mathf.RoundToInt((tVal - iVal) * 10f);

            if (iVal == 100)
                return "100";

            if (iVal <= 0)
                value += "0";
            else
                value += iVal.ToString();


            if (valuePart <= 0)
                value += ",0";
            else
                value += "," + valuePart;


            return value;
        }

        public void OpenLayout(int i)
        {
            current = i;

            // i indexes layout and also becomes current; for 2 the blocks already shown are left
            // as they are, and only the analytics and scene index change.
            if (i != 2)
            {
                foreach (LayoutBlock l in layout)
                {
                    if (l.Bottom)
                        l.Bottom.SetActive(false);
                    if (l.Center)
                        l.Center.SetActive(false);

                    if (l.Exstras.Length > 0)
                        l.SetExstras(false);
                }

                if (layout[i].Center)
                    layout[i].Center.SetActive(true);
                if (layout[i].Bottom)
                    layout[i].Bottom.SetActive(true);


                if (layout[i].Exstras.Length > 0)
                    layout[i].SetExstras(true);
            }


            // Going to 0 passes players[0].slots to the split player's ChangeCardParents, and
            // going to 1 passes the split player's slots to players[0]; CheckSlots then runs on
            // both.
            if (i == 0)
            {
                splitOddsPlayer.ChangeCardParents(players[0].slots);
            }
            else if (i == 1)
            {
                players[0].ChangeCardParents(splitOddsPlayer.slots);
            }




            splitOddsPlayer.CheckSlots();
            players[0].CheckSlots();

            // Forces a recalculation for the new view through the usual Update throttle.
            forceUpdate = true;
            onHasChanged();

            switch (i)
            {
                case 0:
                    GoogleAnalyticsV3.instance.LogScreen("Normal Odds");
                    ShareManager.AnalyticsLogScreen("NormalOdds");
                    UIManager.instance.HideUpsell();
                    break;
                case 1:
                    GoogleAnalyticsV3.instance.LogScreen("SplitOdds");
                    ShareManager.AnalyticsLogScreen("SplitOdds");
                    break;
                case 2:
                    GoogleAnalyticsV3.instance.LogScreen("UpSale");
                    ShareManager.AnalyticsLogScreen("UpSale");
                    break;
            }
            GameManager.instance.currentScene = i;
        }
    }
}
