/*
 * Defines the errors thrown by the communication helpers: an abstract base, a NAK carrying its
 * reason and error codes, and a timeout.
 */
using System;
using System.Collections.Generic;

namespace SytaDor.Util.Communication {
	public abstract class NnmCommException : Exception {
		protected NnmCommException() { }
	}

	public class NnmCommNakException : NnmCommException {
		public NnmNak.NAK_REASONS NakReason { get; set; }
		public List<int> Errors { get; set; }
	}

	public class NnmCommTimeoutException : NnmCommException {
		public NnmCommTimeoutException() { }
	}
}
