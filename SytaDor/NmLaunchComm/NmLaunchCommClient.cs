namespace SytaDor.NmLaunchComm
{
	using System;
	using System.Linq;
	using System.ServiceModel;

	/// <summary>
	/// Defines the Network Manager Launch Communication Client object and a client/server pipe for two components in
    /// Network manager to communicate.
	/// </summary>
	/// Sample usage for the  NmLaunchCommClient:
	/// <example>
	///		NmLaunchCommHost(server) - ServiceHost - admin -> NmParentClient
	///		NmLaunchCommClient - ChannelFactory - user -> NnmParent 
	/// </example>
	public class NmLaunchCommClient : IDisposable
	{
		/// <summary>
		/// Gets or sets the factory object used to communicate with the server
		/// </summary>
		private ChannelFactory<INmLaunchCommContract> channelFactory;

		/// <summary>
		/// Gets or sets the channel object used to communicate with the server
		/// </summary>
		private INmLaunchCommContract channel;

		/// <summary>
		/// Gets or sets the alotted close timespan
		/// </summary>
		private TimeSpan alottedCloseTs = new TimeSpan(0, 0, 3);

		#region Events

		/// <summary>
		/// This event is raised when the client had finished.
		/// </summary>
		public event EventHandler NmClientFinished;
		#endregion Events

		#region Server/Client Communication Methods

		/// <summary>
		/// This method connects to the server.
		/// </summary>
		/// <returns>True if successful, false otherwise.</returns>
		public bool Connect()
		{
			// Creating a channel does not contact the server, so true only means the proxy was
			// built. A missing host shows up later, in RequestLaunchParameters.
			bool result = false;
			try
			{
				// The service binding
				NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);

				// The service address
				EndpointAddress address = new EndpointAddress("net.pipe://localhost/PritatroSolutions/ConnectPlusNetworkManagerConnectionTool");

				// The service access
				this.channelFactory = new ChannelFactory<INmLaunchCommContract>(binding, address);

				// The client end - this object, can now reference methods on the server end.
				this.channel = this.channelFactory.CreateChannel();
				result = true;
			}
			catch (Exception)
			{
				result = false;
				this.CleanUp();
			}
			return result;
		}

		/// <summary>
		/// This method requests the launch parameters.
		/// </summary>
		/// <returns>The NmLaunchParameters, or null on failure.</returns>
		public NmLaunchParameters RequestLaunchParameters()
		{
			NmLaunchParameters param = null;
			// Without a prior successful Connect, this returns null without trying anything.
			if (this.channel != null)
			{
				try
				{
					// Sending the request via a channel to the server.
					param = this.channel.RequestLaunchParameters();
				}
				catch (Exception)
				{
					// Every failure, including a host that is not running, turns into null for the
					// caller.
					param = null;
				}
			}
            
			return param;
		}

		/// <summary>
		/// This method disconnects from the server
		/// </summary>
		public void Disconnect()
		{
			this.CleanUp();
		}
		#endregion Server/Client Communication Methods

		#region IDisposable Methods

		/// <summary>
		/// This method implements the IDisposable.Dispose method.
		/// </summary>
		public void Dispose()
		{
			this.CleanUp();
		}

		/// <summary>
		/// This method closes and releases the channel and the channel factory.
		/// </summary>
		private void CleanUp()
		{
			if (this.channel != null)
			{
				// The channel is Closed before Dispose is called, with a three-second limit. Like
				// the factory, a channel whose Close fails (a faulted one) is aborted instead.
				IClientChannel client = this.channel as IClientChannel;
				try
				{
					if (client.State != CommunicationState.Closed)
					{
						client.Close(this.alottedCloseTs);
					}
					((IDisposable)this.channel).Dispose();
				}
				catch (CommunicationException)
				{
					client.Abort();
				}
				catch (TimeoutException)
				{
					client.Abort();
				}
				this.channel = null;
			}

			if (this.channelFactory != null)
			{
				try
				{
					// A failed Close is handled with Abort, so the factory is still released. Only
					// exceptions that are not communication or timeout errors are rethrown after
					// Abort.
					if (this.channelFactory.State != CommunicationState.Closed)
					{
						this.channelFactory.Close(this.alottedCloseTs);
					}
					((IDisposable)this.channelFactory).Dispose();
				}
				catch (CommunicationException)
				{
					this.channelFactory.Abort();
				}
				catch (TimeoutException)
				{
					this.channelFactory.Abort();
				}
				catch (Exception)
				{
					this.channelFactory.Abort();
					throw;
				}
				// A rethrown exception skips this line, so the field keeps the aborted factory.
				this.channelFactory = null;
			}
		}
		#endregion IDisposable Methods
	}
}
