/*
 * Receives echoed text tagged with one of the DebugCommandMessage levels.
 */
namespace Peldeza.Engine
{
    public interface IDebugEchoListner
    {
        void Echo( DebugCommandMessage messageType, string text );
    }
}
