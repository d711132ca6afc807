/*
 * One input event registered with g_Controller: TRY tests whether the input happened this frame,
 * and DO is run when TRY returns true.
 */
namespace Peldeza.Engine
{
    public class TryDoInputPair
    {
        public OnTryInput TRY;
        public OnDoIfInput DO;

        public TryDoInputPair(OnTryInput in_Try, OnDoIfInput in_Do)
        {
            TRY = in_Try;
            DO = in_Do;
        }
    }
}
