 
/*
 * Parameterless delegate that returns a bool result to its caller.
 */
namespace Peldeza.Engine
{
    public delegate bool OnTryInput();
}
