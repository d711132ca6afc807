/*
 * The in-game debug console. The backtick/tilde key slides it open or shut over the top of the
 * screen; while open, typed keys build a command line that Enter executes. It is the game's
 * IDebugCommandHost service: other components register named commands on it, and every line it
 * echoes is kept on screen and passed to the registered echo listeners. An executioner pushed on
 * it receives the command lines instead until it is popped. "help" and "cls" are built in.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Peldeza.Engine
{
    public class DebugCommandUI : DrawableGameComponent, IDebugCommandHost
    {
        /// <summary>
        /// Static so g_Controller can see whether the console is open without holding it.
        /// </summary>
        public static State state = State.Closed;

        /// <summary>
        /// Lines kept on screen; older lines are dropped.
        /// </summary>
        const int MaxLineCount = 20;

        /// <summary>
        /// Seconds the console takes to slide open or shut.
        /// </summary>
        const float TransitionTime = 0.2f;

        const string Prompt = "> ";
        const Keys ToggleKey = Keys.OemTilde;

        /// <summary>
        /// Pixels between the panel and the screen edges, and between the panel and its text.
        /// </summary>
        const int Margin = 8;

        /// <summary>
        /// 0 when shut, 1 when open; Opening and Closing move it over TransitionTime.
        /// </summary>
        float stateTransition;

        string commandLine = String.Empty;

        /// <summary>
        /// Keyed by lower case name, sorted so help lists them in order.
        /// </summary>
        readonly SortedDictionary<string, DebugCommandExecute> commands = new SortedDictionary<string, DebugCommandExecute>();
        readonly Dictionary<string, string> descriptions = new Dictionary<string, string>();

        readonly Queue<KeyValuePair<DebugCommandMessage, string>> lines = new Queue<KeyValuePair<DebugCommandMessage, string>>();
        readonly List<IDebugEchoListner> listners = new List<IDebugEchoListner>();
        readonly Stack<IDebugCommandExecutioner> executioners = new Stack<IDebugCommandExecutioner>();

        public DebugCommandUI(Game in_Game)
            : base(in_Game)
        {
            // Drawn after the other components, over the game.
            DrawOrder = int.MaxValue;

            Game.Services.AddService(typeof(IDebugCommandHost), this);

            RegisterCommand("help", "Lists the commands", Help);
            RegisterCommand("cls", "Clears the console", ClearScreen);
        }

        private void Help(IDebugCommandHost host, string command, IList<string> arguments)
        {
            foreach (KeyValuePair<string, DebugCommandExecute> entry in commands)
            {
                Echo(entry.Key + " - " + descriptions[entry.Key]);
            }
        }

        private void ClearScreen(IDebugCommandHost host, string command, IList<string> arguments)
        {
            lines.Clear();
        }

        public void RegisterCommand(string command, string description, DebugCommandExecute callback)
        {
            // Registering a name twice throws.
            string name = command.ToLowerInvariant();
            commands.Add(name, callback);
            descriptions.Add(name, description);
        }

        public void UnregisterCommand(string command)
        {
            string name = command.ToLowerInvariant();
            commands.Remove(name);
            descriptions.Remove(name);
        }

        /// <summary>
        /// The first word names the command and the other words are its arguments. With
        /// LogCommand the line is echoed after the prompt first.
        /// </summary>
        public void ExecuteCommand(string command, bool LogCommand)
        {
            if (executioners.Count != 0)
            {
                executioners.Peek().ExecuteCommand(command, LogCommand);
                return;
            }

            if (LogCommand)
            {
                Echo(Prompt + command);
            }

            string[] words = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }

            string name = words[0].ToLowerInvariant();
            List<string> arguments = new List<string>();
            for (int i = 1; i < words.Length; i++)
            {
                arguments.Add(words[i]);
            }

            DebugCommandExecute callback;
            if (!commands.TryGetValue(name, out callback))
            {
                EchoError("Unknown command : " + name);
                return;
            }

            // A command given bad or missing arguments throws out of its callback; that ends up
            // here as an error line rather than ending the game.
            try
            {
                callback(this, name, arguments);
            }
            catch (Exception x)
            {
                EchoError(name + " failed : " + x.Message);
            }
        }

        public void Echo(DebugCommandMessage messageType, string text)
        {
            // Each line of a multi-line text, such as an exception with its stack trace, takes
            // its own row on screen.
            string[] textLines = text.Split('\n');
            for (int i = 0; i < textLines.Length; i++)
            {
                lines.Enqueue(new KeyValuePair<DebugCommandMessage, string>(messageType, textLines[i].TrimEnd('\r')));
            }
            while (lines.Count > MaxLineCount)
            {
                lines.Dequeue();
            }

            for (int i = 0; i < listners.Count; i++)
            {
                listners[i].Echo(messageType, text);
            }
        }

        public void Echo(string text)
        {
            Echo(DebugCommandMessage.Standard, text);
        }

        public void EchoWarning(string text)
        {
            Echo(DebugCommandMessage.Warning, text);
        }

        public void EchoError(string text)
        {
            Echo(DebugCommandMessage.Error, text);
        }

        public void EchoNote(string text)
        {
            Echo(DebugCommandMessage.Note, text);
        }

        public void RegisterEchoListner(IDebugEchoListner listner)
        {
            listners.Add(listner);
        }

        public void UnregisterEchoListner(IDebugEchoListner listner)
        {
            listners.Remove(listner);
        }

        public void PushExecutioner(IDebugCommandExecutioner executioner)
        {
            executioners.Push(executioner);
        }

        public void PopExecutioner()
        {
            executioners.Pop();
        }

        public override void Update(GameTime in_GameTime)
        {
            float elapsed = (float)in_GameTime.ElapsedGameTime.TotalSeconds;
            g_Controller controller = g_Controller.GET;

            switch (state)
            {
                case State.Closed:
                    if (controller.IsKeyDown(ToggleKey))
                    {
                        state = State.Opening;
                    }
                    break;

                case State.Opening:
                    stateTransition += elapsed / TransitionTime;
                    if (stateTransition >= 1f)
                    {
                        stateTransition = 1f;
                        state = State.Opened;
                    }
                    break;

                case State.Opened:
                    // The toggle key and Enter are handled before typing, so neither of them
                    // lands in the command line.
                    if (controller.IsKeyDown(ToggleKey))
                    {
                        state = State.Closing;
                    }
                    else if (controller.IsKeyDown(Keys.Enter))
                    {
                        string line = commandLine;
                        commandLine = String.Empty;
                        ExecuteCommand(line, true);
                    }
                    else
                    {
                        // Adds the characters typed this frame; Backspace removes the last one.
                        controller.GetKeyboardTyping(ref commandLine);
                    }
                    break;

                case State.Closing:
                    stateTransition -= elapsed / TransitionTime;
                    if (stateTransition <= 0f)
                    {
                        stateTransition = 0f;
                        state = State.Closed;
                    }
                    break;
            }

            base.Update(in_GameTime);
        }

        public override void Draw(GameTime in_GameTime)
        {
            if (state == State.Closed)
            {
                return;
            }

            // Room for the kept lines plus the command line, in g_Camera2D's text font.
            int lineHeight = g_ContentLoader.GET.DefaultFont.LineSpacing;
            int width = GraphicsDevice.Viewport.Width - (Margin * 2);
            int height = (lineHeight * (MaxLineCount + 1)) + (Margin * 2);

            // Slides down from above the screen as stateTransition goes from 0 to 1.
            int top = Margin - (int)((height + Margin) * (1f - stateTransition));
            Rectangle panel = new Rectangle(Margin, top, width, height);

            g_Camera2D.BeginHudRender();
            g_Camera2D.RenderFilledRect(ref panel, new Color(0, 0, 0, 200));

            Vector2 position = new Vector2(panel.X + Margin, panel.Y + Margin);
            foreach (KeyValuePair<DebugCommandMessage, string> line in lines)
            {
                g_Camera2D.RenderText(line.Value, position, 1f, GetMessageColor(line.Key));
                position.Y += lineHeight;
            }
            g_Camera2D.RenderText(Prompt + commandLine + "_", position, 1f, Color.White);

            g_Camera2D.EndRender();

            base.Draw(in_GameTime);
        }

        private static Color GetMessageColor(DebugCommandMessage in_MessageType)
        {
            switch (in_MessageType)
            {
                case DebugCommandMessage.Error:
                    return Color.Red;
                case DebugCommandMessage.Warning:
                    return Color.Yellow;
                case DebugCommandMessage.Note:
                    return Color.Cyan;
                default:
                    return Color.White;
            }
        }
    }
}
