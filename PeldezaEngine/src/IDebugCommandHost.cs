/*
 * Debug command host that also receives echoed messages and executes commands; it registers and
 * unregisters commands with descriptions and callbacks, echoes text at four message levels,
 * manages echo listeners, and pushes or pops executioners.
 */
namespace Peldeza.Engine
{
    public interface IDebugCommandHost : IDebugEchoListner, IDebugCommandExecutioner
    {
        void RegisterCommand( string command, string description, DebugCommandExecute callback );
        void UnregisterCommand( string command );
        void Echo( string text );
        void EchoWarning( string text );
        void EchoError( string text );
        void EchoNote( string text );
        void RegisterEchoListner( IDebugEchoListner listner );
        void UnregisterEchoListner( IDebugEchoListner listner );
        void PushExecutioner( IDebugCommandExecutioner executioner );
        void PopExecutioner();
    }
}
