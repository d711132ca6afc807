/*
 * The program's start: creates the game, sets up its graphics, components and save storage, and
 * runs it.
 */
using System;
using Peldeza.Engine;

namespace PeldezaStart
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            using (StartGame Game = new StartGame())
            {
                Setup(Game, e_InputMode.Normal, string.Empty);
                Game.Run();
            }
        }

        public static void Setup(StartGame in_Game, e_InputMode in_InputMode, string in_NameOfRecording)
        {
            PeldezaGame.StartupGraphics(in_Game, in_InputMode, in_NameOfRecording, true);
            PeldezaGame.StartupStorage(in_Game, null, g_EngineConstants.TitleName);
            in_Game.Constructor(true, true, true, 1280, 720, false, 60);
        }
    }
}
