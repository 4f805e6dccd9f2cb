/*
 * Declares a WCF service contract whose single operation returns launch parameters.
 */
using System.ServiceModel;

namespace SytaDor.NmLaunchComm
{
    [ServiceContract]
    public interface INmLaunchCommContract
    {
        [OperationContract]
        NmLaunchParameters RequestLaunchParameters();
    }
}
