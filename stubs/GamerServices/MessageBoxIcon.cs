/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.MessageBoxIcon (Xbox 360 /
 * Windows Phone only): the icon asked of Guide.BeginShowMessageBox.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert,
    }
}
