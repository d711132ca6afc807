/*
 * Fixed names the engine uses. TitleName is the name of the save container the engine opens
 * on the save device.
 */
namespace Peldeza.Engine
{
    public static class g_EngineConstants
    {
        public const string TitleName = "Peldeza.Games";
    }
}
