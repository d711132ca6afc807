/*
 * Debug-only assertions. Conditional("DEBUG") removes each call, including the evaluation of its
 * arguments, from builds without DEBUG defined.
 */
namespace System.Diagnostics
{
    public static class PeldezaEngine
    {
        [Conditional("DEBUG")]
        public static void Assert(bool Condition, string ErrorMessage)
        {
            Debug.Assert(Condition, ErrorMessage);
        }

        [Conditional("DEBUG")]
        public static void Assert(bool Condition)
        {
            Debug.Assert(Condition, "No error message specified");
        }
    }
}
