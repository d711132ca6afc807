 
/*
 * Four named entries, numbered 0 to 3 in the order they are listed.
 */
namespace Peldeza.Engine
{
    public enum GameNames2p0
    {
        CraftWorld,
        BlockWorld,
        Cell,
        Avatar_Miner_Paintball
    }
}
