using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using chanceCalc;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// Does the engine's part for the game's scripts: builds the scene, runs frames and turns
    /// typed commands into touches, key presses and button clicks.
    /// </summary>
    public partial class Host
    {
        const string Ranks = "23456789tjqka";
        const string Suits = "csdh";

        readonly TextWriter output;
        readonly Dictionary<string, Action> commands;
        bool iphoneX;

        /// <summary>Set once the app has quit; the host then takes no more commands.</summary>
        public bool Quit;

        /// <summary>Options: --screen WxH, --cores N, --iphonex.</summary>
        public Host(string[] options, TextWriter output)
        {
            this.output = output;
            int width = 1080, height = 1920, cores = Environment.ProcessorCount;
            for (int i = 0; i < options.Length; i++)
            {
                string next = i + 1 < options.Length ? options[i + 1] : string.Empty;
                string[] size = next.Split('x');
                if (options[i] == "--screen" && size.Length == 2 && int.TryParse(size[0], out int w) && int.TryParse(size[1], out int h) && w > 0 && h > 0)
                {
                    width = w;
                    height = h;
                    i++;
                }
                else if (options[i] == "--cores" && int.TryParse(next, out int n) && n > 0)
                {
                    cores = n;
                    i++;
                }
                else if (options[i] == "--iphonex")
                {
                    iphoneX = true;
                }
                else
                {
                    Say("unknown option: " + options[i]);
                }
            }
            Engine.NewScene();
            Engine.SetScreen(width, height);
            Engine.SetCores(cores);
            Build();
            Engine.StartScene();

            commands = new Dictionary<string, Action>
            {
                { "add", () => InGame(Manager.AddPlayer) },
                { "remove", () => InGame(Manager.RemovePlayer) },
                { "reset", () => InGame(Manager.Reset) },
                { "layout 0", () => InGame(() => Manager.OpenLayout(0)) },
                { "layout 1", () => InGame(() => Manager.OpenLayout(1)) },
                { "layout 2", () => InGame(() => Manager.OpenLayout(2)) },
                { "upsell show", () => UIManager.instance.ShowUpsell() },
                { "upsell hide", () => UIManager.instance.HideUpsell() },
                { "share", share.Share },
                { "like", share.Like },
                { "rate", share.Rate },
                { "single", share.ClickedUpsellSingleplayer },
                { "multi", share.ClickedUpsellMultiplayer },
                { "back", Back },
                { "wait", () => Wait(-1) },
                { "show", Show }
            };
        }

        /// <summary>Player 1 is players[0], the Manager's own list.</summary>
        public List<PlayerCard> Players
        {
            get { return (List<PlayerCard>)Get(Manager, "players"); }
        }

        void Say(string text)
        {
            output.WriteLine(text);
        }

        /// <summary>Runs one command line; a mistake is reported and the host goes on.</summary>
        public void Execute(string line)
        {
            string[] words = line.Trim().ToLowerInvariant().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string command = string.Join(" ", words);
            if (Quit || words.Length == 0)
            {
                return;
            }
            try
            {
                if (commands.TryGetValue(command, out Action action))
                {
                    action();
                }
                else if (words[0] == "drag" && words.Length == 3)
                {
                    Drag(words[1], words[2]);
                }
                else if (words[0] == "wait" && words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds) && seconds >= 0)
                {
                    Wait(seconds);
                }
                else
                {
                    Say("unknown command: " + command);
                }
            }
            catch (Exception e)
            {
                Say("error in " + command + ": " + e);
            }
        }

        /// <summary>The game's buttons are on screen only once the main game is.</summary>
        void InGame(Action press)
        {
            if (Manager.gameObject.activeInHierarchy)
            {
                press();
            }
            else
            {
                Say("the main game is not on screen yet");
            }
        }

        /// <summary>The back key: Escape held down for one frame.</summary>
        void Back()
        {
            Engine.PressKey(KeyCode.Escape);
            Frame();
        }

        void Frame()
        {
            Engine.RunFrame();
            Quit |= Engine.QuitRequested;
        }

        /// <summary>
        /// Runs frames for the given seconds, or (seconds below 0) until no coroutine, Invoke or
        /// odds job has been pending for half a second, at most 60 seconds.
        /// </summary>
        void Wait(double seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double lastBusy = 0;
            while (!Quit)
            {
                Frame();
                double now = clock.Elapsed.TotalSeconds;
                lastBusy = Engine.Pending > 0 || ThreadManager.jobs.Count > 0 ? now : lastBusy;
                if (seconds >= 0 ? now >= seconds : now - lastBusy >= 0.5)
                {
                    return;
                }
                if (seconds < 0 && now > 60)
                {
                    Say("wait: still busy after 60 seconds");
                    return;
                }
            }
        }

        /// <summary>
        /// A touch: begins a drag on the card, moves it so that the card drawn above the finger
        /// lands on the target, then drops and ends the drag there as the event system does.
        /// </summary>
        void Drag(string cardWord, string targetWord)
        {
            int value = cardWord.Length == 2 && Ranks.IndexOf(cardWord[0]) >= 0 && Suits.IndexOf(cardWord[1]) >= 0
                ? Suits.IndexOf(cardWord[1]) * 13 + Ranks.IndexOf(cardWord[0]) : -1;
            if (value < 0)
            {
                Say("unknown card: " + cardWord);
                return;
            }
            if (!FindTarget(targetWord, out Transform slot))
            {
                Say("unknown target: " + targetWord);
                return;
            }
            GameObject card = Cards[value];
            if (!card.activeInHierarchy)
            {
                Say("the card is not on screen: " + cardWord);
                return;
            }
            var data = new PointerEventData(EventSystem.current) { position = card.transform.position };
            ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(card, data, (h, d) => h.OnBeginDrag((PointerEventData)d));
            Vector2 drawn = card.transform.position;
            Vector2 offset = drawn - data.position;
            Frame();
            // Read after the frame, so a player added just before has its place in the grid.
            Vector2 aim = slot ? (Vector2)slot.position : new Vector2(W / 2, H * 0.34f);
            data.position = aim - offset;
            ExecuteEvents.ExecuteHierarchy<IDragHandler>(card, data, (h, d) => h.OnDrag((PointerEventData)d));
            Frame();
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, hits);
            if (hits.Count > 0)
            {
                ExecuteEvents.ExecuteHierarchy<IDropHandler>(hits[0].gameObject, data, (h, d) => h.OnDrop((PointerEventData)d));
            }
            ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(card, data, (h, d) => h.OnEndDrag((PointerEventData)d));
        }

        /// <summary>p1.0 (player 1, slot 0), board.0 to board.4, split.0, split.1, or none.</summary>
        bool FindTarget(string word, out Transform slot)
        {
            slot = null;
            if (word == "none")
            {
                return true;
            }
            string[] parts = word.Split('.');
            if (parts.Length != 2 || !int.TryParse(parts[1], out int index))
            {
                return false;
            }
            PlayerCard hand = parts[0] == "board" ? Board : parts[0] == "split" ? Split
                : parts[0].StartsWith("p") && int.TryParse(parts[0].Substring(1), out int n) && n >= 1 && n <= Players.Count ? Players[n - 1] : null;
            if (hand == null || index < 0 || index >= hand.slots.Length)
            {
                return false;
            }
            slot = hand.slots[index].slot;
            return true;
        }

        static string N(float f)
        {
            return f.ToString("0.##", CultureInfo.InvariantCulture);
        }

        static string HandText(PlayerCard hand)
        {
            return string.Join(" ", hand.slots.Select(s =>
            {
                GameCard card = s.slot.childCount > 0 ? s.slot.GetChild(0).GetComponent<GameCard>() : null;
                return card ? "" + Ranks[(int)card.card % 13] + Suits[(int)card.card / 13] : "--";
            }));
        }

        string Level(Color c)
        {
            int level = Array.IndexOf(colours, c);
            return c == Manager.ResetColor ? "reset" : level >= 0 ? level.ToString() : "other";
        }

        /// <summary>Prints what the screen shows, one part a line.</summary>
        void Show()
        {
            List<PlayerCard> players = Players;
            Say("layout " + Get(Manager, "current"));
            Say("players " + noOfPlayers.text);
            for (int i = 0; i < players.Count; i++)
            {
                PlayerCard p = players[i];
                Say("p" + (i + 1) + " " + HandText(p) + " wins " + p.Wins.text + " ties " + p.Ties.text + " colour " + Level(p.colorShow.color));
            }
            Say("board " + HandText(Board));
            Say("split " + HandText(Split) + " win " + Split.Wins.text + " borders " + string.Join(" ", redBorders.Select(b => b.gameObject.activeSelf ? "on" : "off")));
            Say("bars " + string.Join(" | ", bars.Select(b => (N(((RectTransform)b.img.transform).sizeDelta.x) + " " + b.text.text).Trim())));
            Say("animator UpsellLoading " + animator.GetBool("UpsellLoading") + " Upsell " + animator.GetBool("Upsell"));
            Say("canvas reference " + N(uiScaler.referenceResolution.x) + "x" + N(uiScaler.referenceResolution.y));
            Say("lowered " + N(topBar.anchoredPosition.y));
            Say("upsell buttons " + N(upsellLeft.anchoredPosition.x) + " " + N(upsellRight.anchoredPosition.x));
            Transform first = playerGrid.transform.childCount > 0 ? playerGrid.transform.GetChild(0) : null;
            Say("player grid spacing " + N(playerGrid.spacing.y) + " axis " + playerGrid.startAxis + " first scale " + (first ? N(first.localScale.x) : "-")
                + " width " + Get(playerGrid.GetComponent<PlayerGridScaler>(), "screenWidthLastFrame"));
            Color r = randomImage.color;
            Say("random colour " + N(r.r) + " " + N(r.g) + " " + N(r.b));
            Say("debug " + string.Join(" | ", debugText.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)));
        }
    }
}
