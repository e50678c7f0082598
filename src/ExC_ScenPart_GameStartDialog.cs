/*
 * Shows a scenario start dialog when a new game begins from the entry screen, with music off and
 * the game paused until the dialog closes. PostGameStart builds a one-option dialog node from the
 * part's text, or from a translated key when the text is empty, and opens the nested window. The
 * window's close action restores music, sets normal speed and notifies the window stack and the
 * tutor system. The nested window counts its own DoWindowContents calls. Calls 181 to 1000 play a
 * scripted white cat scene, and later calls move four cats back and forth, each one turning at
 * fixed edges. Option height is only measured once the count passes 400.
 */
using System;
using System.Linq;
using RimWorld;
using UnityEngine;
using Verse;
using Verse.Sound;

namespace ExtendTheCat
{
    public class ExC_ScenPart_GameStartDialog : ScenPart
    {
        /// <summary>
        /// Free text typed in the scenario editor; when it is null or empty, PostGameStart shows
        /// the translation of textKey instead.
        /// </summary>
        private string text;
        private string textKey;
        /// <summary>
        /// Optional close sound; when it is null, the dialog closes with the game start sting.
        /// </summary>
        private SoundDef closeSound;

        public override void DoEditInterface(Listing_ScenEdit listing)
        {
            // A five-row text area edits text in place; textKey and closeSound have no editor
            // control and get values only through ExposeData.
            Rect rect = listing.GetScenPartRect(this, ScenPart.RowHeight * 5f);
            this.text = Widgets.TextArea(rect, this.text, false);
        }

        public override void ExposeData()
        {
            base.ExposeData();
            // Values are saved and loaded under these keys, so renaming a key loses the value
            // stored under the old one.
            Scribe_Values.Look(ref this.text, "text");
            Scribe_Values.Look(ref this.textKey, "textKey");
            Scribe_Defs.Look(ref this.closeSound, "closeSound");
        }

        public override void PostGameStart()
        {
            // Nothing is shown unless GameInitData marks the game as started from the entry
            // screen.
            if (Find.GameInitData.startedFromEntry)
            {
                // Music is disabled and the window stack is told a start dialog is open;
                // closeAction undoes both, so the two steps must stay paired.
                Find.MusicManagerPlay.disabled = true;
                Find.WindowStack.Notify_GameStartDialogOpened();
                DiaNode diaNode = new DiaNode(text.NullOrEmpty() ? textKey.TranslateSimple() : text);
                // The single option has resolveTree set, so choosing it closes the whole dialog,
                // and it plays no click sound.
                DiaOption diaOption = new DiaOption();
                diaOption.resolveTree = true;
                diaOption.clickSound = null;
                diaNode.options.Add(diaOption);
                // False, false and null mean interactivity is not delayed, no radio ambience plays
                // and the title block is skipped.
                ExC_Dialog_NodeTree window = new ExC_Dialog_NodeTree(diaNode, false, false, null);
                // This replaces the CommsWindow_Close sound that the constructor sets.
                window.soundClose = this.closeSound ?? SoundDefOf.GameStartSting;
                window.closeAction = delegate
                {
                    // Music stays silent for 7 more seconds after re-enabling. Time is then set to
                    // Normal speed, and the tutor system receives the GameStartDialogClosed event.
                    Find.MusicManagerPlay.ForceSilenceFor(7f);
                    Find.MusicManagerPlay.disabled = false;
                    Find.WindowStack.Notify_GameStartDialogClosed();
                    Find.TickManager.CurTimeSpeed = TimeSpeed.Normal;
                    TutorSystem.Notify_Event("GameStartDialogClosed");
                };
                Find.WindowStack.Add(window);
                // The shown text is also kept in the archive as a dialog entry.
                Find.Archive.Add(new ArchivedDialog(diaNode.text, null, null));
                CommonFunction.CommonFunc.OutputDebugMessage("NekoStart!");
            }
        }

        /// <summary>
        /// The cat sprites are drawn before ExC_DrawNode, so the node text and options appear over
        /// them.
        /// </summary>
        public class ExC_Dialog_NodeTree : Dialog_NodeTree
        {
            public override Vector2 InitialSize => new Vector2(620, 480);
            /// <summary>
            /// The white, black and Mike cats start at stage 1 and the random cat at stage 0, so
            /// all four move left when the loop begins.
            /// </summary>
            private int WhiteMoveStage = 1;
            private int BlackMoveStage = 1;
            private int MikeMoveStage = 1;

            /// <summary>
            /// Textures start null. The intro loads the white, Mike and random cat textures. The
            /// black cat's textures load on the first loop call, because its start x of -369
            /// already meets the left-edge check before the first draw.
            /// </summary>
            private Texture2D WhiteCat = null;
            private Texture2D WhitePack = null;
            private Texture2D BlackCat = null;
            private Texture2D BlackPack = null;
            private Texture2D MikeCat = null;
            private Texture2D MikePack = null;
            private Texture2D RandomCat = null;
            private string RandomCatName = null;
            /// <summary>
            /// Counts calls to DoWindowContents, so the animation's pace follows how often the
            /// window is drawn rather than elapsed time.
            /// </summary>
            private int ChiraTimer = 0;
            /// <summary>
            /// Intro step index runs from 0 to 7; step 7 has no case, so the white cat waits off
            /// screen at x -129 until the count passes 1000.
            /// </summary>
            private int ChiraStage = 0;
            private Vector2 WhitePosition;
            private Vector2 BlackPosition;
            private Vector2 MikePosition;
            private Vector2 RandomPosition;
            private int RandomMoveStage = 0;

            /// <summary>
            /// Member names are used verbatim in texture paths, and both Next(0, 11) calls rely on
            /// there being exactly these 11 members.
            /// </summary>
            enum RandomName
            {
                Ash,
                Bicolor,
                Chatora,
                Fox,
                Kijitora,
                Pig,
                Point,
                Racoon,
                Sabatora,
                Siamese,
                Tortoise
            }

            private SoundDef CatVoice = SoundDef.Named("Pawn_Cat_Call");
            private System.Random random = new System.Random();
            /// <summary>
            /// Vertical centre of Mike's sine path. It stays 0 until Mike first reaches the left
            /// edge at -220, so the first leftward pass runs near the top: at x = 550, y = -60 *
            /// sin(550 / 480) ≈ -55.
            /// </summary>
            private int MikePosYBase;

            private Vector2 scrollPosition = default;
            /// <summary>
            /// Realtime moment after which options accept clicks; it stays 0 unless
            /// delayInteractivity adds 0.5 seconds.
            /// </summary>
            private float makeInteractiveAtTime = 0f;
            private const float InteractivityDelay = 0.5f;
            private const float TitleHeight = 36f;
            /// <summary>
            /// Total option height measured in the last qualifying Layout event; it stays 0 until
            /// the call count passes 400.
            /// </summary>
            private float optTotalHeight = 0f;
            private bool InteractiveNow => Time.realtimeSinceStartup >= this.makeInteractiveAtTime;

            public ExC_Dialog_NodeTree(DiaNode nodeRoot, bool delayInteractivity = false, bool radioMode = false, string title = null)
                : base(nodeRoot, false, false, null)
            {
                this.title = title;
                this.GotoNode(nodeRoot);

                this.forcePause = true;
                this.absorbInputAroundWindow = true;
                // Accept and cancel keys do not close the window, so only the dia option can close
                // it.
                this.closeOnAccept = false;
                this.closeOnCancel = false;
                if (delayInteractivity)
                {
                    this.makeInteractiveAtTime = Time.realtimeSinceStartup + InteractivityDelay;
                }

                // Default Sound Settings for Game Start.
                this.soundAppear = SoundDefOf.CommsWindow_Open;
                this.soundClose = SoundDefOf.CommsWindow_Close;
                if (radioMode)
                {
                    this.soundAmbient = SoundDefOf.RadioComms_Ambience;
                }

                // Calculate start position
                this.WhitePosition = new Vector2(-129, 200);
                // At -129 the 128-wide white sprite is fully off the left edge, and the black cat
                // starts 240 pixels further left.
                this.BlackPosition = new Vector2(-369, 100);
                this.MikePosition = new Vector2(550, 100);
                this.RandomPosition = new Vector2(550, 100);
            }

            public override void DoWindowContents(Rect inRect)
            {
                this.ChiraTimer++;
                // The first 180 calls draw no cats at all.
                if (this.ChiraTimer > 180)
                {
                    if (this.ChiraTimer <= 1000)
                    {
                        switch (this.ChiraStage)
                        {
                            case 0:
                                this.WhiteCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Shiro_east", true);
                                // The x position is the count minus 308. At count 181 the sprite
                                // sits at -127 with one pixel showing. At count 230 it reaches
                                // -78, 50 pixels in, and the cat calls and the step ends.
                                this.WhitePosition.x = this.ChiraTimer - 180 - 128;
                                if (this.ChiraTimer >= 230)
                                {
                                    this.CatVoice.PlayOneShot(SoundInfo.InMap(default(TargetInfo)));
                                    this.ChiraStage += 1;
                                }
                                break;
                            case 1:
                                // The cat holds still until count 344.
                                if (this.ChiraTimer >= 344)
                                {
                                    this.ChiraStage += 1;
                                }
                                break;
                            case 2:
                                // Walk
                                this.WhitePosition.x -= 4;
                                if (this.ChiraTimer >= 376)
                                {
                                    this.ChiraStage += 1;
                                }
                                break;
                            case 3:
                                // At count 526 the cat reappears facing west at x 608 near the
                                // right edge, lower down at y 330.
                                if (this.ChiraTimer >= 526)
                                {
                                    this.WhiteCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Shiro_west", true);
                                    this.WhitePosition.x = 608;
                                    this.WhitePosition.y = 330;
                                    this.ChiraStage += 1;
                                }
                                break;
                            case 4:
                                // Walk
                                this.WhitePosition.x--;
                                if (this.ChiraTimer >= 590)
                                {
                                    this.CatVoice.PlayOneShot(SoundInfo.InMap(default(TargetInfo)));
                                    this.ChiraStage += 1;
                                }
                                break;
                            case 5:
                                if (this.ChiraTimer >= 690)
                                {
                                    this.ChiraStage += 1;
                                }
                                break;
                            case 6:
                                // Walk
                                this.WhitePosition.x += 4;
                                if (this.ChiraTimer >= 722)
                                {
                                    this.WhitePosition.x = -129;
                                    this.WhitePosition.y = 220;
                                    this.WhiteCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Shiro_east", true);
                                    this.MikeCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Mike_west", true);
                                    this.MikePack = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/AngelPack_west", true);
                                    // The first random cat is always Ash; later ones are picked
                                    // from the enum at random.
                                    this.RandomCatName = "Things/Pawn/Animal/NEKO/" + RandomName.Ash.ToString() + "_west";
                                    this.RandomCat = ContentFinder<Texture2D>.Get(this.RandomCatName, true);
                                    this.ChiraStage += 1;
                                }
                                break;
                        }

                        // Draw Chiramo!
                        Widgets.DrawTextureFitted(new Rect(this.WhitePosition.x, this.WhitePosition.y, 128, 128), WhiteCat, 1);
                    }
                    else
                    {
                        // White Cat move
                        switch (this.WhiteMoveStage)
                        {
                            case 0:
                                // While moving right, y keeps the value chosen at the left edge.
                                this.WhitePosition.x++;
                                if (this.WhitePosition.x >= 608)
                                {
                                    this.CatVoice.PlayOneShot(SoundInfo.InMap(default(TargetInfo)));
                                    this.WhiteCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Shiro_west", true);
                                    this.WhitePack = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/ShiroPack_west", true);
                                    this.WhiteMoveStage = 1;
                                }
                                break;
                            case 1:
                                this.WhitePosition.x--;
                                // While moving left, y follows 200 + 50 * sin(x / 120), so it
                                // stays between 150 and 250.
                                this.WhitePosition.y = (float)((Math.Sin(this.WhitePosition.x / 120f) * 50) + 200);
                                if (this.WhitePosition.x <= -128)
                                {
                                    this.CatVoice.PlayOneShot(SoundInfo.InMap(default(TargetInfo)));
                                    // Next(0, 100) >= 90 holds for 10 of its 100 values, a 10%
                                    // chance of the Angel sprite; the pack is AngelPack either
                                    // way.
                                    if (this.random.Next(0, 100) >= 90)
                                    {
                                        this.WhiteCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Angel_east", true);
                                    }
                                    else
                                    {
                                        this.WhiteCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Shiro_east", true);
                                    }
                                    this.WhitePack = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/AngelPack_east", true);
                                    // Next's upper bound is exclusive, so the new height is
                                    // between 180 and 299.
                                    this.WhitePosition.y = this.random.Next(180, 300);
                                    this.WhiteMoveStage = 0;
                                }
                                break;
                        }
                        Widgets.DrawTextureFitted(new Rect(this.WhitePosition.x, this.WhitePosition.y, 128, 128), WhiteCat, 1);
                        // The pack is drawn after the cat so that it sits on top of it.
                        Widgets.DrawTextureFitted(new Rect(this.WhitePosition.x, this.WhitePosition.y, 128, 128), WhitePack, 1);

                        // Black Cat move
                        switch (this.BlackMoveStage)
                        {
                            case 0:
                                this.BlackPosition.x++;
                                // The black cat drifts down 0.2 pixels for each pixel moved right,
                                // and drifts up by the same amount while moving left.
                                this.BlackPosition.y += 0.2f;
                                if (this.BlackPosition.x >= 608)
                                {
                                    this.BlackCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Kuro_west", true);
                                    // Values 70 to 99 give the Kuro pack, a 30% chance; otherwise
                                    // the Angel pack is used.
                                    if (this.random.Next(0, 100) >= 70)
                                    {
                                        this.BlackPack = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/KuroPack_west", true);
                                    }
                                    else
                                    {
                                        this.BlackPack = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/AngelPack_west", true);
                                    }
                                    this.BlackPosition.y = this.random.Next(100, 200);
                                    this.BlackMoveStage = 1;
                                }
                                break;
                            case 1:
                                this.BlackPosition.x--;
                                this.BlackPosition.y -= 0.2f;
                                if (this.BlackPosition.x <= -128)
                                {
                                    this.BlackCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Kuro_east", true);
                                    this.BlackPack = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/AngelPack_east", true);
                                    this.BlackPosition.y = this.random.Next(100, 200);
                                    this.BlackMoveStage = 0;
                                }
                                break;
                        }
                        Widgets.DrawTextureFitted(new Rect(this.BlackPosition.x, this.BlackPosition.y, 128, 128), BlackCat, 1);
                        Widgets.DrawTextureFitted(new Rect(this.BlackPosition.x, this.BlackPosition.y, 128, 128), BlackPack, 1);

                        // Mike Cat move
                        switch (this.MikeMoveStage)
                        {
                            case 0:
                                this.MikePosition.x += 0.5f;
                                // Mike moves half a pixel per call along a sine of amplitude 60
                                // around MikePosYBase, and the leftward case flips the sign.
                                this.MikePosition.y = (float)((Math.Sin(this.MikePosition.x / 480f) * 60) + this.MikePosYBase);
                                if (this.MikePosition.x >= 730)
                                {
                                    this.MikeCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Mike_west", true);
                                    this.MikePack = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/AngelPack_west", true);
                                    // New base heights are picked between 200 and 399.
                                    this.MikePosYBase = this.random.Next(200, 400);
                                    this.MikeMoveStage = 1;
                                }
                                break;
                            case 1:
                                this.MikePosition.x -= 0.5f;
                                this.MikePosition.y = (float)((Math.Sin(this.MikePosition.x / 480f) * -60) + this.MikePosYBase);
                                // Mike turns at -220 and 730, further out than the other cats.
                                if (this.MikePosition.x <= -220)
                                {
                                    this.MikeCat = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/Mike_east", true);
                                    this.MikePack = ContentFinder<Texture2D>.Get("Things/Pawn/Animal/NEKO/MikePack_east", true);
                                    this.MikePosYBase = this.random.Next(200, 400);
                                    this.MikeMoveStage = 0;
                                }
                                break;
                        }
                        Widgets.DrawTextureFitted(new Rect(this.MikePosition.x, this.MikePosition.y, 128, 128), MikeCat, 1);
                        Widgets.DrawTextureFitted(new Rect(this.MikePosition.x, this.MikePosition.y, 128, 128), MikePack, 1);

                        // Random Cat move
                        switch (this.RandomMoveStage)
                        {
                            case 0:
                                // The random cat drifts down 0.15 pixels per call going left and
                                // up 0.3 going right, turning at -190 and 670.
                                this.RandomPosition.x -= 0.75f;
                                this.RandomPosition.y += 0.15f;
                                if (this.RandomPosition.x <= -190)
                                {
                                    // Next(0, 11) picks an index from 0 to 10 of the name enum.
                                    this.RandomCatName = "Things/Pawn/Animal/NEKO/" + ((RandomName)this.random.Next(0, 11)).ToString() + "_east";
                                    this.RandomCat = ContentFinder<Texture2D>.Get(this.RandomCatName, true);
                                    this.RandomPosition.y = this.random.Next(100, 200);
                                    this.RandomMoveStage = 1;
                                }
                                break;
                            case 1:
                                this.RandomPosition.x += 0.75f;
                                this.RandomPosition.y -= 0.3f;
                                if (this.RandomPosition.x >= 670)
                                {
                                    this.RandomCatName = "Things/Pawn/Animal/NEKO/" + ((RandomName)this.random.Next(0, 11)).ToString() + "_west";
                                    this.RandomCat = ContentFinder<Texture2D>.Get(this.RandomCatName, true);
                                    // A leftward pass starts between y 350 and 499, and a
                                    // rightward pass starts between 100 and 199.
                                    this.RandomPosition.y = this.random.Next(350, 500);
                                    this.RandomMoveStage = 0;
                                }
                                break;
                        }
                        Widgets.DrawTextureFitted(new Rect(this.RandomPosition.x, this.RandomPosition.y, 128, 128), RandomCat, 1);
                    }
                }

                // End
                Rect rect = inRect.AtZero();
                // The title takes 36 pixels plus a 17-pixel gap from the top of the node area;
                // PostGameStart passes no title.
                if (this.title != null)
                {
                    Text.Font = GameFont.Small;
                    Rect titleRect = rect;
                    titleRect.height = TitleHeight;
                    rect.yMin += TitleHeight + 17f;
                    Widgets.DrawTitleBG(titleRect);
                    titleRect.xMin += 9f;
                    titleRect.yMin += 5f;
                    Widgets.Label(titleRect, this.title);
                }
                ExC_DrawNode(rect);
            }

            /// <summary>
            /// Draws the current node's text in a scroll view, with its options stacked at the
            /// bottom of the given rect.
            /// </summary>
            protected void ExC_DrawNode(Rect rect)
            {
                GUI.BeginGroup(rect);
                Text.Font = GameFont.Small;
                // The text area is the rect height minus the larger of the stored option height
                // and the base class's minOptionsAreaHeight, and its width drops 16 pixels for the
                // scrollbar.
                Rect outRect = new Rect(0f, 0f, rect.width, rect.height - Mathf.Max(this.optTotalHeight, minOptionsAreaHeight));
                float width = rect.width - 16f;
                Rect viewRect = new Rect(0f, 0f, width, Text.CalcHeight(this.curNode.text, width));
                Widgets.BeginScrollView(outRect, ref this.scrollPosition, viewRect, true);
                Widgets.Label(viewRect, this.curNode.text);
                Widgets.EndScrollView();

                // Options are placed using the last stored total height. While that value is 0,
                // the first option starts at the group's bottom edge and falls outside the group's
                // visible area.
                float y = rect.height - this.optTotalHeight;
                float optTotalHeight = 0f;
                for (int i = 0; i < this.curNode.options.Count; i++)
                {
                    // 999 is only an upper bound: OptOnGUI returns the height each option actually
                    // used, and options are separated by 7 pixels.
                    Rect optionRect = new Rect(15f, y, rect.width - 30f, 999f);
                    float optionHeight = this.curNode.options[i].OptOnGUI(optionRect, this.InteractiveNow);
                    y += optionHeight + 7f;
                    optTotalHeight += optionHeight + 7f;
                }
                // The new total is stored only after 400 calls and only during Layout, so Layout
                // and the following Repaint use the same value.
                if (this.ChiraTimer > 400)
                {
                    if (Event.current.type == EventType.Layout)
                    {
                        this.optTotalHeight = optTotalHeight;
                    }
                }
                GUI.EndGroup();
            }
        }
    }
}
