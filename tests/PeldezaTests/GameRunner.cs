/*
 * Runs the program's game as Main sets it up, for a number of frames, and calls the test back inside
 * each Update and Draw (after the game's own), so tests work with a real GraphicsDevice and the
 * engine as the program joins it. MonoGame allows one Game at a time: tests run one after another.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Peldeza.Engine;
using Peldeza.UI;
using PeldezaStart;

namespace PeldezaTests
{
    public static class GameRunner
    {
        /// <summary>
        /// Games that have run are kept, never disposed nor finalized: under Xvfb, deleting one
        /// game's GL context while another game runs (or later) crashes Mesa inside SDL.
        /// </summary>
        private static readonly List<StartGame> FinishedGames = new List<StartGame>();

        private class FrameHook : DrawableGameComponent
        {
            private readonly int Frames;
            private readonly Action<StartGame, int> OnUpdate;
            private readonly Action<StartGame, int> OnDraw;
            private int UpdateCount;
            private int DrawCount;

            public FrameHook(StartGame in_Game, int in_Frames, Action<StartGame, int> in_OnUpdate, Action<StartGame, int> in_OnDraw)
                : base(in_Game)
            {
                Frames = in_Frames;
                OnUpdate = in_OnUpdate;
                OnDraw = in_OnDraw;
                UpdateOrder = int.MaxValue;
                DrawOrder = int.MaxValue;
            }

            public override void Update(GameTime in_GameTime)
            {
                if (OnUpdate != null)
                    OnUpdate((StartGame)Game, UpdateCount);
                if (++UpdateCount >= Frames)
                    Game.Exit();
            }

            public override void Draw(GameTime in_GameTime)
            {
                if (OnDraw != null)
                    OnDraw((StartGame)Game, DrawCount);
                DrawCount++;
            }
        }

        /// <summary>
        /// Sets the game up as Program.Main does, runs it for in_Frames updates and returns it so a
        /// test can read what the frames left behind.
        /// </summary>
        public static StartGame Run(int in_Frames, Action<StartGame, int> in_OnUpdate = null, Action<StartGame, int> in_OnDraw = null,
            e_InputMode in_InputMode = e_InputMode.Normal, string in_NameOfRecording = "")
        {
            // StartupGraphics replaces the engine's recording data (with null for a normal start).
            RecordableData StartingData = PeldezaGame.DataToUseOrRecord;
            // The game registers its main menu with the menu manager, and clicks fill the controls'
            // shared interaction list: each run gets its own of both.
            MenuManager StartingMenus = MenuManager.GET;
            List<IDWITHTIME> StartingInteractions = Control.RecentlyInteractedIDs;
            MenuManager.GET = new MenuManager();
            Control.RecentlyInteractedIDs = new List<IDWITHTIME>();
            StartGame Game = new StartGame();
            FinishedGames.Add(Game);
            try
            {
                Program.Setup(Game, in_InputMode, in_NameOfRecording);
                Game.Components.Add(new FrameHook(Game, in_Frames, in_OnUpdate, in_OnDraw));
                Game.Run();
            }
            finally
            {
                PeldezaGame.DataToUseOrRecord = StartingData;
                // Each loaded song holds an OpenAL source until it is unloaded, and kept games are
                // never disposed: unload the game's sounds and songs so later games can have theirs.
                MediaPlayer.Stop();
                ((ContentManager)typeof(AudioManager).GetField("_content", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(PeldezaGame.GameAudioManager)).Unload();
                MenuManager.GET = StartingMenus;
                Control.RecentlyInteractedIDs = StartingInteractions;
            }
            return Game;
        }
    }
}
