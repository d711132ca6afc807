/*
 * The program's start: creates the game, sets up its graphics and components, and runs it.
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
                PeldezaGame.StartupGraphics(Game, e_InputMode.Normal, string.Empty, true);
                Game.Constructor(true, true, true, 1280, 720, false, 60);
                Game.Run();
            }
        }
    }
}
