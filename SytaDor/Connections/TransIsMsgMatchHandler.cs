/*
 * Declares a predicate that takes one NtiNetMsg and returns a bool match result.
 */
namespace SytaDor.Connections
{
    public delegate bool TransIsMsgMatchHandler(NtiNetMsg msg);
}
