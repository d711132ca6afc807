/*
 * Where a SaveDevice is in getting its storage device: None while nothing is being asked for,
 * ShowSelector while the device selector is up, FailedToCreate once no usable device could be had
 * (or saving was turned off, for example when the player signed out).
 */
namespace Peldeza.Storage
{
    public enum SaveDevicePromptState
    {
        None,
        ShowSelector,
        FailedToCreate
    }
}
