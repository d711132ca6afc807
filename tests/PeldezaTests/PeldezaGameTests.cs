/*
 * Drives the real game through GameRunner.Run, which takes a frame count, returns the StartGame it
 * ran, and in one form calls back with the game and the frame number on each update. The tests
 * read the settings, components and content present after startup. They also exercise the loading
 * screen, the crash log and the developer-only console echo, and check that timers and
 * interpolators advance with the fixed step. Several of the values touched are static on
 * PeldezaGame or g_EngineSettings and outlive a single test, so the test that changes them
 * snapshots them first and restores them in finally.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Peldeza.Engine;
using PeldezaStart;
using Xunit;

namespace PeldezaTests
{
    public class PeldezaGameTests
    {
        /// <summary>
        /// These flags reach private fields by reflection. HasBroken and _IsDeveloperLoggedIn are
        /// static while CrashString1 belongs to the instance, so one flag set covers both.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        [Fact]
        public void ProgramsGameStartedAsMainStartsItLoadsRunsFramesAndExits()
        {
            // The camera's matrices are checked in ProgramDrawingTests.
            StartGame Game = GameRunner.Run(5);

            Assert.True(Game.UpdateFrameCount >= 5);
            Assert.NotNull(g_ContentLoader.GET.DefaultFont);
            Assert.NotNull(g_ContentLoader.GET.DefaultTextButton);
            Assert.NotNull(g_ContentLoader.GET.HugePlaneModel);

            Assert.Equal(1280, PeldezaGame.GameGraphicsManager.PreferredBackBufferWidth);
            Assert.Equal(720, PeldezaGame.GameGraphicsManager.PreferredBackBufferHeight);
            Assert.True(PeldezaGame.GameGraphicsManager.SynchronizeWithVerticalRetrace);
            Assert.True(Game.IsFixedTimeStep);
            // This is a fixed step of 1000/60 ≈ 16.67 ms, or 60 updates a second; the frame
            // arithmetic in the timer test relies on it.
            Assert.Equal(TimeSpan.FromMilliseconds(1000f / 60), Game.TargetElapsedTime);
            Assert.Contains(PeldezaGame.GameAudioManager, Game.Components);
            Assert.Contains(Game.Components, c => c is VibrationManager);
            // DebugSystemOn: the debug tools are this game's components.
            Assert.Same(DebugSystem.GET, PeldezaGame.GameDebug);
            Assert.Contains(PeldezaGame.GameDebug.DebugCommandUI, Game.Components);
            Assert.Contains(TimeRuler.GET, Game.Components);
            Assert.Contains(Game.Components, c => c is DebugManager);
        }

        [Fact]
        public void LoadingMessagesCrashLogAndExceptionsEchoedOnlyForADeveloper()
        {
            StartGame Game = GameRunner.Run(1);
            // Snapshot of the static loading state, put back in finally so later tests see it
            // unchanged.
            int Points = PeldezaGame.LoadingPoints;
            int Messages = PeldezaGame.SplashLoadingMessage.Count;
            string Current = PeldezaGame.CurrentSplashMessage;
            FieldInfo HasBroken = typeof(PeldezaGame).GetField("HasBroken", Hidden);
            FieldInfo Developer = typeof(g_EngineSettings).GetField("_IsDeveloperLoggedIn", Hidden);
            var Log = new DebugTests.EchoLog();
            PeldezaGame.GameDebug.DebugCommandUI.RegisterEchoListner(Log);
            try
            {
                // Only the call passing true adds a loading point and a list entry. The later call
                // leaves the count alone yet becomes the current message.
                PeldezaGame.UpdateLoadingScreenMessage("Loading sky", true);
                PeldezaGame.UpdateLoadingScreenMessage("Almost there", false);
                Assert.Equal(Points + 1, PeldezaGame.LoadingPoints);
                Assert.Equal("Loading sky", PeldezaGame.SplashLoadingMessage[Messages]);
                Assert.Equal(Messages + 1, PeldezaGame.SplashLoadingMessage.Count);
                Assert.Equal("Almost there", PeldezaGame.CurrentSplashMessage);

                // LogCrash sets the static HasBroken flag and keeps the exception message in the
                // instance field CrashString1.
                Game.LogCrash(new InvalidOperationException("boom"), "Update");
                Assert.True((bool)HasBroken.GetValue(null));
                Assert.Equal("boom", typeof(PeldezaGame).GetField("CrashString1", Hidden).GetValue(Game));

                // The stand-in's profile is no developer: nothing reaches the console.
                Game.WriteExceptionToConsole(new InvalidOperationException("boom"));
                Assert.Empty(Log.Lines);
                // Turning the private developer flag on lets echoes through. Assert.Single below
                // then shows that the null exception wrote nothing.
                Developer.SetValue(null, true);
                Game.WriteExceptionToConsole(null);
                Game.WriteExceptionToConsole(new InvalidOperationException("boom"));
                Assert.Equal("Warning System.InvalidOperationException: boom", Assert.Single(Log.Lines));
            }
            finally
            {
                // Every change is undone even if an assertion failed: the listener, both flags,
                // and only the list entries added above.
                PeldezaGame.GameDebug.DebugCommandUI.UnregisterEchoListner(Log);
                Developer.SetValue(null, false);
                HasBroken.SetValue(null, false);
                PeldezaGame.LoadingPoints = Points;
                PeldezaGame.SplashLoadingMessage.RemoveRange(Messages, PeldezaGame.SplashLoadingMessage.Count - Messages);
                PeldezaGame.CurrentSplashMessage = Current;
            }
        }

        [Fact]
        public void PostUpdateAdvancesTheGamesTimersAndInterpolators()
        {
            int Ticks = 0, Completed = 0, Forced = 0;
            float HalfWay = 0f, Final = 0f, ForcedValue = 0f;
            Interpolator Moving = null;
            GameRunner.Run(40, (g, f) =>
            {
                // Update 0 is Game.Run's first, with no elapsed time.
                if (f == 1)
                {
                    // A 0.25 s timer is made at frame 1, and about 39 steps of 1/60 s (0.65 s)
                    // follow, so a single tick means it did not repeat.
                    g.GameTimers.Create(0.25f, false, t => Ticks++);
                    // Moves from 0 to 10 over half a second, linearly; 30 steps after frame 1 it
                    // finishes around frame 31, and its callback records the end value 10.
                    Moving = g.GameInterpolators.Create(0f, 10f, 0.5f, InterpolatorScales.Linear, null, i => { Completed++; Final = i.Value; });
                }
                if (f == 16)
                    HalfWay = Moving.Value;
                if (f == 35)
                {
                    // This interpolator has no duration and is ended at once by ForceEndAll, which
                    // runs its completion with the end value 1. Completed staying at 1 shows the
                    // move that already finished is not completed again.
                    g.GameInterpolators.Create(0f, 1f, null, i => { Forced++; ForcedValue = i.Value; });
                    g.GameInterpolators.ForceEndAll();
                }
            });

            // Fixed 60 fps steps: 15 of them are a quarter of a second, half the half-second move.
            Assert.Equal(5f, HalfWay, 2);
            Assert.Equal(1, Ticks);
            Assert.Equal(1, Completed);
            Assert.Equal(10f, Final);
            Assert.Equal(1, Forced);
            Assert.Equal(1f, ForcedValue);
        }
    }
}
