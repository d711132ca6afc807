/*
 * Stands in for Salient.SharpZipLib.TestStatus, the progress a zip test reports to a result
 * handler. Only EntryValid, which ManagedMemoryZipFile's handler reads; it is taken from the
 * ICSharpCode.SharpZipLib.Zip.TestStatus (NuGet SharpZipLib 1.4.2) it holds.
 */
namespace Salient.SharpZipLib
{
    public class TestStatus
    {
        private readonly ICSharpCode.SharpZipLib.Zip.TestStatus _Status;

        internal TestStatus(ICSharpCode.SharpZipLib.Zip.TestStatus in_Status)
        {
            _Status = in_Status;
        }

        /// <summary>
        /// False once a problem was found in the entry being tested.
        /// </summary>
        public bool EntryValid
        {
            get { return _Status.EntryValid; }
        }
    }
}
