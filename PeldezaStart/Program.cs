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
            // "--record NAME" records the keyboard and mouse and saves them as the game exits;
            // "--playback NAME" feeds that recording back on the same frames.
            e_InputMode InputMode = e_InputMode.Normal;
            string NameOfRecording = string.Empty;
            if (args.Length == 2 && args[0] == "--record")
            {
                InputMode = e_InputMode.Record;
                NameOfRecording = args[1];
            }
            else if (args.Length == 2 && args[0] == "--playback")
            {
                InputMode = e_InputMode.Playback;
                NameOfRecording = args[1];
            }

            using (StartGame Game = new StartGame())
            {
                Setup(Game, InputMode, NameOfRecording);
                Game.Run();
            }
        }

        public static void Setup(StartGame in_Game, e_InputMode in_InputMode, string in_NameOfRecording)
        {
            PeldezaGame.StartupGraphics(in_Game, in_InputMode, in_NameOfRecording, true);
            PeldezaGame.StartupStorage(in_Game, null, g_EngineConstants.TitleName);
            in_Game.Constructor(true, true, true, 1280, 720, false, 60);
            in_Game.Components.Add(new OnScreenKeyboard(in_Game));
        }
    }
}
