using System;
 
namespace SytaDor.Configuration.Adapters
{
    /// <summary>
    /// Summary description for ConfigAdapterException.
    /// </summary>
    public abstract class ConfigAdapterException : Exception
    {
    }
    /// <summary>
    /// Carries no message or data; only its type identifies the condition.
    /// </summary>
    public class ConfigAdapterOperationNotSupportedException : ConfigAdapterException
    {
    }
}
