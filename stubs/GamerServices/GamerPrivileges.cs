/*
 * Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices.GamerPrivileges (not in MonoGame):
 * what a profile may do on LIVE. The offline profile of this stand-in may do neither.
 */
namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class GamerPrivileges
    {
        internal GamerPrivileges()
        {
        }

        public bool AllowOnlineSessions
        {
            get
            {
                return false;
            }
        }

        public bool AllowPurchaseContent
        {
            get
            {
                return false;
            }
        }
    }
}
