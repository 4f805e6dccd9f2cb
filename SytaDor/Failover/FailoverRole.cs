/*
 * Declares failover roles (standalone, primary, secondary) and an active or inactive state.
 */
namespace SytaDor.Failover
{
    public enum FailoverRole
    {
        StandAlone,
        Primary,
        Secondary
    }

    public enum FailoverState
    {
        Active,
        Inactive
    }
}
