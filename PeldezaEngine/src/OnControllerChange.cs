 
/*
 * Parameterless, void-returning delegate type named for controller change notifications.
 */
namespace Peldeza.Engine
{
    public delegate void OnControllerChange();
}
