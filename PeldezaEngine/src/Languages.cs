 
/*
 * Languages with explicit values 0 to 3; English is zero and the default.
 */
namespace Peldeza.Engine
{
    public enum Languages
    {
        English = 0,
        French = 1,
        German = 2,
        Pirate = 3,
    }
}
