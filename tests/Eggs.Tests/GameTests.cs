/*
 * Plays frmGame without real input: each test builds the form on a background thread of its own,
 * calls the form's private event handlers by reflection, and reads or overwrites its private
 * fields to set up and check the game. Start, TickWithEggIn, Miss and PlayTick build on each other
 * into scripted play: a started game with the bunny held off, a tick with all chutes reserved but
 * one, a dropped egg, and a tick that moves the catcher to catch or dodge the leaving egg.
 * frmGame.eggLocations and frmGame.onMute are static, so their values carry from one form, and one
 * test, to the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CustomControls;
using Xunit;
using Pos = Eggs.frmGame.ObjectPos;

namespace Eggs.Tests
{
    /// <summary>
    /// Each test makes frmGame as Program does and plays it through its buttons' Click and its
    /// timers' Tick handlers, reading the state that the screen shows.
    /// </summary>
    public class GameTests
    {
        #region Player
        // The catcher buttons, in ObjectPos order.
        static readonly string[] Buttons = { "btnLU", "btnLD", "btnRU", "btnRD" };
        // The chute that an egg of each chute leaves into, in ObjectPos order.
        static readonly Pos[] Next = { Pos.DownLeft, Pos.DownRight, Pos.UpLeft, Pos.UpRight };

        /// <summary>
        /// Runs the body on a thread of its own, so that a hang or a warning box fails the test.
        /// </summary>
        static void Play(Action<frmGame> body)
        {
            // Written on the worker thread and read only after Join has returned true, and Join
            // orders the write before the read.
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                // The form is created on the worker thread, so its controls and timers belong to
                // that thread.
                try { body(new frmGame()); }
                catch (Exception e) { error = e; }
            });
            // A background thread still stuck after the timeout does not keep the test process
            // alive.
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(15000), "the game hung");
            // Rethrown with its original stack trace, so the test reports the game's own
            // exception.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        static FieldInfo Field(object o, string name)
        {
            // Looks up instance fields, public or not. An unknown name gives null here, so Get and
            // Set then throw NullReferenceException.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>
        /// The cast unboxes, so T must be the field's exact type: Get&lt;double&gt; for livesLost
        /// works, while Get&lt;int&gt; would throw InvalidCastException.
        /// </summary>
        static T Get<T>(object o, string name) { return (T)Field(o, name).GetValue(o); }
        static void Set(object o, string name, object value) { Field(o, name).SetValue(o, value); }

        static void Handle(frmGame f, string handler)
        {
            try
            {
                // Each handler is called with the form itself as sender and EventArgs.Empty.
                typeof(frmGame).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(f, new object[] { f, EventArgs.Empty });
            }
            catch (TargetInvocationException e)
            {
                // Unwraps the TargetInvocationException that reflection adds, so assertions and
                // xUnit see the handler's own exception.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void Click(frmGame f, string button) { Handle(f, button + "_Click"); }
        static void Tick(frmGame f) { Handle(f, "tmrMove_Tick"); }
        /// <summary>
        /// Written out in full because System.Threading also declares a Timer.
        /// </summary>
        static bool Running(frmGame f, string timer) { return Get<System.Windows.Forms.Timer>(f, timer).Enabled; }

        /// <summary>
        /// Starts a game with the bunny kept away, so that each miss costs a whole life.
        /// </summary>
        static void Start(frmGame f)
        {
            Click(f, "btnStart");
            // Set after the click, so these values replace whatever btnStart_Click leaves in the
            // fields.
            Set(f, "showBunny", DateTime.MaxValue);
            Set(f, "hideBunny", DateTime.MaxValue);
        }

        /// <summary>
        /// Ticks with every other chute reserved, so that an egg made on this tick comes down pos.
        /// </summary>
        static void TickWithEggIn(frmGame f, Pos pos)
        {
            // For pos UpRight, the slots of UpLeft, DownLeft and DownRight are marked. The indexes
            // rely on ObjectPos counting 0 to 3 in Buttons order.
            for (int i = 0; i < 4; i++)
                if (i != (int)pos) frmGame.eggLocations[i] = new Point(9, 9);
            Tick(f);
            // Clears those slots unconditionally, which also wipes any marks a real egg had left
            // there.
            for (int i = 0; i < 4; i++)
                if (i != (int)pos) frmGame.eggLocations[i] = Point.Empty;
        }

        /// <summary>
        /// Lets an egg of the upper left chute break, the catcher standing in that chute.
        /// </summary>
        static void Miss(frmGame f)
        {
            // The catcher waits in UpLeft. The second tick takes the first tick's egg out into
            // DownLeft, where no one catches it.
            Click(f, "btnLU");
            TickWithEggIn(f, Pos.UpLeft);
            TickWithEggIn(f, Pos.UpLeft);
        }

        /// <summary>
        /// Moves the catcher to the chute that an egg leaves into on this tick, or with catching
        /// false to another, then ticks.
        /// </summary>
        static void PlayTick(frmGame f, bool catching)
        {
            foreach (Egg egg in f.EggList)
            {
                // Eggs of the left chutes leave on their first step, the others a tick after theirs.
                if (egg.status == Egg.Status.Delete || (egg.status == Egg.Status.New && egg.eggPos <= Pos.DownLeft))
                {
                    // For example, a New egg in UpLeft exits to DownLeft: catching presses btnLD,
                    // and dodging presses Next[DownLeft], which is btnRD. A Delete egg already has
                    // the chute it left into as its eggPos.
                    Pos exit = egg.status == Egg.Status.Delete ? egg.eggPos : Next[(int)egg.eggPos];
                    // Each click replaces the catcher's chute. If two eggs leave on one tick, only
                    // the last one's chute holds.
                    Click(f, Buttons[(int)(catching ? exit : Next[(int)exit])]);
                }
            }
            Tick(f);
            // Egg seeds its chute choice with the millisecond.
            Thread.Sleep(1);
        }
        #endregion

        #region Jobs
        [Fact]
        public void StartShowsTheSceneAndTheButtons()
        {
            Play(f =>
            {
                // Expected to be loaded by the constructor alone, before any game starts.
                foreach (string texture in new[] { "Background", "BunnyTexture", "EggTexture" })
                    Assert.NotNull(Get<Texture>(f, texture));
                Assert.All(Get<Texture[]>(f, "Catcher"), Assert.NotNull);
                Assert.All(Get<Texture[]>(f, "life"), Assert.NotNull);
                Assert.NotNull(Texture.eggCrack);
                foreach (string name in new[] { "btnStart", "btnPause", "btnSpeed", "btnSound", "btnExit", "btnLU", "btnLD", "btnRU", "btnRD" })
                {
                    ImageButton button = Get<ImageButton>(f, name);
                    // Each button must be on the form, not only held in its field.
                    Assert.Contains(button, f.Controls.Cast<Control>());
                    Assert.NotNull(button.UpImage);
                    Assert.NotNull(button.DownImage);
                }
            });
        }

        [Fact]
        public void CatcherButtonsPutTheCatcherInTheirChute()
        {
            Play(f =>
            {
                // From DownRight down, so that each press moves the catcher (it never starts there).
                for (int i = 3; i >= 0; i--)
                {
                    // Presses btnRD, btnRU, btnLD and btnLU in turn, and expects catchPos to
                    // follow as (Pos)3, 2, 1 and 0.
                    Click(f, Buttons[i]);
                    Assert.Equal((Pos)i, Get<Pos>(f, "catchPos"));
                }
            });
        }

        [Fact]
        public void StartBeginsAGameWhoseEggsRollEveryTick()
        {
            Play(f =>
            {
                Start(f);
                Assert.True(Get<bool>(f, "gameStarted"));
                Assert.True(Running(f, "tmrMove"));
                TickWithEggIn(f, Pos.UpRight);
                Egg egg = Assert.Single(f.EggList);
                // Kept so that the identity of the list can be checked after the second Start.
                List<Egg> eggs = f.EggList;
                for (int i = 0; i < 2; i++)
                {
                    float x = Get<float>(egg, "eggX");
                    Tick(f);
                    Assert.True(Get<float>(egg, "eggX") < x);
                }
                // Pressing Start in a running game is expected to keep the same list and the same
                // single egg, not begin anew.
                Click(f, "btnStart");
                Assert.Same(eggs, f.EggList);
                Assert.Same(egg, Assert.Single(f.EggList));
            });
        }

        [Fact]
        public void AnEggLeavingWhereTheCatcherStandsScores()
        {
            Play(f =>
            {
                Start(f);
                // The UpLeft egg leaves into DownLeft on the next tick. Standing in DownLeft
                // should score one point with no life lost and no drop.
                TickWithEggIn(f, Pos.UpLeft);
                Click(f, "btnLD");
                Tick(f);
                Assert.Equal(1, Get<int>(f, "points"));
                Assert.Equal(0, Get<double>(f, "livesLost"));
                Assert.Null(Get<EggDrop>(f, "eggDrop"));
            });
        }

        [Fact]
        public void AMissShowsTheBrokenEggForOneDropTickAndThreeEndTheGame()
        {
            Play(f =>
            {
                Start(f);
                Miss(f);
                Assert.Equal(1, Get<double>(f, "livesLost"));
                EggDrop drop = Get<EggDrop>(f, "eggDrop");
                Assert.Equal(Pos.DownLeft, drop.eggPos);
                // The drop is expected to pass through Good, then Waste, and to be cleared with
                // its timer stopped after two drop ticks.
                Assert.Equal(EggDrop.Status.Good, drop.status);
                Assert.True(Running(f, "tmrEggDrop"));
                Handle(f, "tmrEggDrop_Tick");
                Assert.Equal(EggDrop.Status.Waste, drop.status);
                Handle(f, "tmrEggDrop_Tick");
                Assert.Null(Get<EggDrop>(f, "eggDrop"));
                Assert.False(Running(f, "tmrEggDrop"));

                // Dodges every leaving egg until the game stops. livesLost must stay under 3 while
                // the game runs, so the game is expected to end exactly at three whole lives.
                while (Get<bool>(f, "gameStarted"))
                {
                    Assert.True(Get<double>(f, "livesLost") < 3);
                    PlayTick(f, false);
                }
                Assert.Equal(3, Get<double>(f, "livesLost"));
                Assert.False(Running(f, "tmrMove"));

                // Start again while the last drop is still shown.
                Assert.True(Running(f, "tmrEggDrop"));
                Click(f, "btnStart");
                // Restarting must not throw. The extra tick finishes a drop that the click left
                // showing.
                if (Running(f, "tmrEggDrop")) Handle(f, "tmrEggDrop_Tick");
            });
        }

        [Fact]
        public void PauseStopsAndResumesTheMoveTimerAndAShownDrop()
        {
            Play(f =>
            {
                Start(f);
                Click(f, "btnPause");
                Assert.False(Running(f, "tmrMove"));
                Click(f, "btnPause");
                Assert.True(Running(f, "tmrMove"));
                // No drop timer is expected to resume when no drop is shown.
                Assert.False(Running(f, "tmrEggDrop"));

                Miss(f);
                Click(f, "btnPause");
                Assert.False(Running(f, "tmrMove"));
                Assert.False(Running(f, "tmrEggDrop"));
                Click(f, "btnPause");
                Assert.True(Running(f, "tmrMove"));
                Assert.True(Running(f, "tmrEggDrop"));
            });
        }

        [Fact]
        public void SpeedChosenBeforeStartIsKeptAndCannotChangeDuringAGame()
        {
            Play(f =>
            {
                Click(f, "btnSpeed");
                Start(f);
                // One press before Start is expected to give 650 ms. A second press during the
                // game must leave that value unchanged.
                Assert.Equal(650, Get<System.Windows.Forms.Timer>(f, "tmrMove").Interval);
                Click(f, "btnSpeed");
                Assert.Equal(650, Get<System.Windows.Forms.Timer>(f, "tmrMove").Interval);
            });
        }

        [Fact]
        public void SoundTogglesMute()
        {
            Play(f =>
            {
                // Read instead of assumed, because the static may have been toggled by an earlier
                // test in the same process.
                bool muted = frmGame.onMute;
                Click(f, "btnSound");
                Assert.Equal(!muted, frmGame.onMute);
                Click(f, "btnSound");
                Assert.Equal(muted, frmGame.onMute);
            });
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            Play(f =>
            {
                f.Show();
                Click(f, "btnExit");
                Assert.True(f.IsDisposed);
            });
        }

        [Fact]
        public void LeavingTheWindowStopsTheTimersAndComingBackResumesARunningGameOnly()
        {
            Play(f =>
            {
                Handle(f, "frmGame_Activated");
                // Activating the window before any game must not start the move timer.
                Assert.False(Running(f, "tmrMove"));
                Start(f);
                Miss(f);
                Handle(f, "frmGame_Deactivate");
                Assert.False(Running(f, "tmrMove") || Running(f, "tmrDraw") || Running(f, "tmrEggDrop"));
                Handle(f, "frmGame_Activated");
                Assert.True(Running(f, "tmrMove") && Running(f, "tmrDraw") && Running(f, "tmrEggDrop"));
            });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PastFivePointsEggsKeepComingFromSeveralChutes(bool afterGameOver)
        {
            Play(f =>
            {
                // Until a game over leaves the chute of an egg still in play marked.
                while (afterGameOver && Array.TrueForAll(frmGame.eggLocations, p => p == Point.Empty))
                {
                    Start(f);
                    while (Get<int>(f, "points") <= 5) PlayTick(f, true);
                    while (Get<bool>(f, "gameStarted")) PlayTick(f, false);
                }
                Start(f);
                // This Start must clear every chute mark, including any carried over.
                Assert.All(frmGame.eggLocations, p => Assert.Equal(Point.Empty, p));
                while (Get<int>(f, "points") <= 5) PlayTick(f, true);
                HashSet<Pos> chutes = new HashSet<Pos>();
                // Over 40 catching ticks, collects the chute of each egg still New. More than two
                // distinct chutes must appear.
                for (int i = 0; i < 40; i++)
                {
                    foreach (Egg egg in f.EggList)
                        if (egg.status == Egg.Status.New) chutes.Add(egg.eggPos);
                    PlayTick(f, true);
                }
                Assert.True(chutes.Count > 2);
            });
        }
        #endregion

        #region Rules
        [Theory]
        [InlineData(Pos.UpLeft, Pos.DownLeft)]
        [InlineData(Pos.DownLeft, Pos.DownRight)]
        [InlineData(Pos.UpRight, Pos.UpLeft)]
        [InlineData(Pos.DownRight, Pos.UpRight)]
        public void AnEggLeavesItsChuteIntoTheNext(Pos chute, Pos next)
        {
            Play(f =>
            {
                Start(f);
                TickWithEggIn(f, chute);
                Egg egg = Assert.Single(f.EggList);
                Assert.Equal(chute, egg.eggPos);
                // Ticks until the egg leaves its chute. Its eggPos then names the chute it left
                // into.
                while (egg.status != Egg.Status.Delete)
                    Tick(f);
                Assert.Equal(next, egg.eggPos);
            });
        }

        [Fact]
        public void AMissWhileTheBunnyShowsCostsHalfALife()
        {
            Play(f =>
            {
                Start(f);
                // With bunny forced on, one miss is expected to add 0.5 to livesLost instead of 1.
                Set(f, "bunny", true);
                Miss(f);
                Assert.Equal(0.5, Get<double>(f, "livesLost"));
            });
        }

        [Fact]
        public void EachTwentyFifthPointCutsTheMoveTickBy5MsOnce()
        {
            Play(f =>
            {
                Start(f);
                Set(f, "points", 24);
                // The catcher waits in DownLeft. On the second tick, the first UpLeft egg leaves
                // there and is caught, taking points from 24 to 25.
                Click(f, "btnLD");
                TickWithEggIn(f, Pos.UpLeft);
                TickWithEggIn(f, Pos.UpLeft);
                Assert.Equal(695, Get<System.Windows.Forms.Timer>(f, "tmrMove").Interval);
                // The dodge tick leaves points at 25 and must not cut the interval a second time.
                PlayTick(f, false);
                Assert.Equal(25, Get<int>(f, "points"));
                Assert.Equal(695, Get<System.Windows.Forms.Timer>(f, "tmrMove").Interval);
            });
        }

        [Theory]
        [InlineData(5, 1)]
        [InlineData(6, 2)]
        [InlineData(15, 2)]
        [InlineData(16, 3)]
        public void LowScoresCapTheEggsInPlay(int points, int cap)
        {
            Play(f =>
            {
                Start(f);
                // Expected caps after one tick: 5 points gives 1 egg, 6 and 15 give 2, and 16
                // gives 3.
                Set(f, "points", points);
                Tick(f);
                Assert.Equal(cap, Get<int>(f, "maxEggsPerGame"));
            });
        }

        [Theory]
        [InlineData(199, 199, 2)]
        [InlineData(200, 200, 0)]
        [InlineData(500, 500, 0)]
        [InlineData(1000, 0, 2)]
        public void MilestoneScoresGiveTheLivesBackAndTheScoreWrapsAt1000(int points, int pointsAfter, double livesLostAfter)
        {
            Play(f =>
            {
                Start(f);
                Set(f, "points", points);
                // With two lives lost, reaching 200 or 500 is expected to clear livesLost, and 199
                // is not. At 1000, points wrap to 0 while the lost lives stay.
                Set(f, "livesLost", 2.0);
                Tick(f);
                Assert.Equal(pointsAfter, Get<int>(f, "points"));
                Assert.Equal(livesLostAfter, Get<double>(f, "livesLost"));
            });
        }

        [Fact]
        public void TheLostLifeIconGoesSolidSixTicksAfterADrop()
        {
            Play(f =>
            {
                Start(f);
                Miss(f);
                // The last tick of Miss counts as tick 1, so lifeSolid must stay false through
                // ticks 2 to 6 and be true after the fifth PlayTick.
                for (int tick = 2; tick <= 6; tick++)
                {
                    Assert.False(Get<bool>(f, "lifeSolid"));
                    PlayTick(f, true);
                }
                Assert.True(Get<bool>(f, "lifeSolid"));
            });
        }
        #endregion
    }
}
