 
/*
 * Parameterless, void-returning delegate type with the name OnDoIfInput.
 */
namespace Peldeza.Engine
{
    public delegate void OnDoIfInput();
}
