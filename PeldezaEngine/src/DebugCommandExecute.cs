/*
 * Handler signature for a debug command: takes the host, the command text and the argument list,
 * and returns nothing.
 */
using System.Collections.Generic;

namespace Peldeza.Engine
{
    public delegate void DebugCommandExecute(IDebugCommandHost host, string command, IList<string> arguments);
}
