/*
 * Lists call session states from Unset (0) through Shutdown (7), with Place_In_Q at 8.
 */
namespace SytaDor.Util.ComEnum
{
    public enum SessionStateEnum
    {
        Unset,
        Initialized,
        Pending,
        Waiting_For_Resource,
        InCall,
        InCallDoneWithResource,
        Denied,
        Shutdown,
        Place_In_Q
    }
}
