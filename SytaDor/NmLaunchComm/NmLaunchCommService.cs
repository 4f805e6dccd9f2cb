using System;
using System.Linq;
using System.ServiceModel;

using System.Timers;

namespace SytaDor.NmLaunchComm
{
	/// <summary>
	/// Service is the instance class used by ServiceHost.  ServiceHost then creates the channel.  ServiceHost is instantiated by
	/// NmLaunchCommHost; the client reaches it through a ChannelFactory.
	/// Note that all the public methods of this class are supported for remote access. These methods are defined in INmLaunchCommContract interface.
	/// A single instance of this service serves all requests.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class NmLaunchCommService : INmLaunchCommContract
	{
		/// <summary>
		/// Gets or sets Network Manager Launch Communication Service
		/// </summary>
		public NmLaunchParameters LaunchParameters { get; set; }

		/// <summary>
		/// Event raised when the client has requested the launch parameters.
		/// </summary>
		public event EventHandler LaunchParametersRequested;

		/// <summary>
		/// Gets or sets the timer object used to resend a callback to clients
		/// </summary>
		private System.Timers.Timer timerCallBackTrigger;

		/// <summary>
		/// Client requests launch parameters.
		/// </summary>
		/// <returns>Network Manager Launch Parameters.</returns>
		public NmLaunchParameters RequestLaunchParameters()
		{
			// Delayed the callback to the subscribers so that processing the current request can complete beforehand.
			this.timerCallBackTrigger = new Timer(500);
			this.timerCallBackTrigger.AutoReset = false;
			this.timerCallBackTrigger.Elapsed += new ElapsedEventHandler(this.timerCallBackTrigger_Elapsed);
			this.timerCallBackTrigger.Start();

			// The parameters are returned right away. The event fires afterwards, on a timer
			// thread.
			return this.LaunchParameters;
		}

		/// <summary>
		/// Call the LaunchParametersRequested(this, EventArgs.Empty) after a delayed time of 500mS
		/// when launch parameters are set.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		private void timerCallBackTrigger_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (this.LaunchParameters != null)
			{
				// This throws NullReferenceException if no handler is attached, because the event
				// is not checked for null.
				this.LaunchParametersRequested(this, EventArgs.Empty);
			}
		}
	}
}
