/*
 * Single-method contract that runs a command string, with a flag named LogCommand.
 */
namespace Peldeza.Engine
{
    public interface IDebugCommandExecutioner
    {
        void ExecuteCommand( string command, bool LogCommand );
    }
}
