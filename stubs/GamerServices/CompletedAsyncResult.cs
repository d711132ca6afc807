/*
 * Part of the stand-in for XNA 4's GamerServices (see Guide.cs): the IAsyncResult that
 * Guide.BeginShowMessageBox hands back, already complete when it is made.
 */
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    internal sealed class CompletedAsyncResult : IAsyncResult
    {
        private readonly object state;
        private ManualResetEvent waitHandle;

        public CompletedAsyncResult(object in_State)
        {
            this.state = in_State;
        }

        public object AsyncState
        {
            get
            {
                return this.state;
            }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (this.waitHandle == null)
                {
                    this.waitHandle = new ManualResetEvent(true);
                }
                return this.waitHandle;
            }
        }

        public bool CompletedSynchronously
        {
            get
            {
                return true;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return true;
            }
        }
    }
}
