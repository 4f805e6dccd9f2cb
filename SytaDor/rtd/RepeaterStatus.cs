/*
 * Lists repeater states: disabled (0), enabled, knocked down, and locked (3).
 */
namespace SytaDor.rtd
{
    public enum RepeaterStatus
    {
        PM_PS_DISABLED,
        PM_PS_ENABLED,
        PM_PS_KNOCKED_DOWN,
        PM_PS_LOCKED
    }
}
