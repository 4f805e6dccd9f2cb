namespace SytaDor.NmLaunchComm
{
	using System;
	using System.ServiceModel;

	/// <summary>
	/// Defines the Network Manager Launch Communication Host.
	/// Sample implementation of a LaunchCommComm host:
	/// <example>
	///		this.serviceHost = new NmLaunchCommHost();
	///		this.serviceHost.LaunchParameters = this.launchParameters;
	///		this.serviceHost.LaunchParametersRequested += new EventHandler(serviceHost_LaunchParametersRequested);
	///		this.serviceHost.Start();
	/// </example>
	/// </summary>
	public class NmLaunchCommHost : IDisposable
	{
		#region Constants

		/// <summary>
		/// An address that lnown to the client and the server
		/// </summary>
		public const string ADDRESS = "net.pipe://localhost/PritatroSolutions/ConnectPlusNetworkManagerConnectionTool";

		#endregion Constants

		#region Private Members

		/// <summary>
		/// Gets or sets the server service host.
		/// </summary>
		private ServiceHost serviceHost;

		/// <summary>
		/// Gets or sets the time span that the server service host has when it closes.
		/// </summary>
		private TimeSpan alottedCloseTs = new TimeSpan(0, 0, 3);

		#endregion Private Members

		#region Public Properties

		/// <summary>
		/// Gets or sets the model that contains the NmLaunchParameters of the client
		/// </summary>
		public NmLaunchParameters LaunchParameters { get; set; }

		#endregion Public Properties

		#region Events

		/// <summary>
		/// This event is raised when a client requests the launch parameters. The client code will then set/create the host
		/// with the latest LaunchParameters data.
		/// </summary>
		public event EventHandler LaunchParametersRequested;
		#endregion Events

		#region Server/Client Communication Event Handlers

		/// <summary>
        /// This method starts the LaunchManagerHost.
		/// </summary>
        /// <returns>True if started, false otherwise</returns>
		public bool Start()
		{
			bool started = false;
			try
			{
				// The service binding
				NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);

				// The implementation
				NmLaunchCommService service = new NmLaunchCommService();
				// The service gets the parameter value as it is at Start. It is refreshed from
				// the host's LaunchParameters each time a client requests the parameters.
				service.LaunchParameters = this.LaunchParameters;
				service.LaunchParametersRequested += new EventHandler(this.service_LaunchParametersRequested);

				// The service host
				this.serviceHost = new ServiceHost(service);
				this.serviceHost.AddServiceEndpoint(typeof(INmLaunchCommContract), binding, ADDRESS);
				// Start returns false on any failure, for example when another process already
				// listens on this address.
				this.serviceHost.Open();
				started = true;
			}
			catch (Exception)
			{
				started = false;
			}
			return started;
		}

        /// <summary>
        /// This method handles the LaunchParameterRequested event service to TridentNetworkManager
        /// </summary>
        /// <param name="sender">Object sender</param>
        /// <param name="e">EventArgs e</param>
		private void service_LaunchParametersRequested(object sender, EventArgs e)
		{
			// The event is re-raised with the host as sender.
			if (this.LaunchParametersRequested != null)
			{
				this.LaunchParametersRequested(this, EventArgs.Empty);
			}

			NmLaunchCommService service = this.serviceHost != null ? this.serviceHost.SingletonInstance as NmLaunchCommService : null;
			if (service != null)
			{
				service.LaunchParameters = this.LaunchParameters;
			}
		}

		/// <summary>
        /// This method stops the LaunchManagerHost Object/
		/// </summary>
		public void Stop()
		{
			this.CleanUp();
		}
		#endregion Server/Client Communication Event Handlers

		#region IDisposable Methods

		/// <summary>
        /// This method implements the IDisposable Dispose method for cleaning up LaunchManagerHost Object
		/// </summary>
		public void Dispose()
		{
			this.CleanUp();
		}

		/// <summary>
        /// This method cleans up the LaunchManagerHost obejct by closing the serviceHost object
		/// </summary>
		private void CleanUp()
		{
			if (this.serviceHost != null)
			{
				try
				{
					// serviceHost is never set to null, so calling CleanUp again disposes the same
					// host again.
					if (this.serviceHost.State != CommunicationState.Closed)
					{
						this.serviceHost.Close(this.alottedCloseTs);
					}
					((IDisposable)this.serviceHost).Dispose();
				}
				catch (CommunicationException)
				{
					if (this.serviceHost != null)
					{
						this.serviceHost.Abort();
					}
				}
				catch (TimeoutException)
				{
					if (this.serviceHost != null)
					{
						this.serviceHost.Abort();
					}
				}
				catch (Exception)
				{
					if (this.serviceHost != null)
					{
						this.serviceHost.Abort();
					}

					throw;
				}
			}
		}
		#endregion IDisposable Methods
	}
}
