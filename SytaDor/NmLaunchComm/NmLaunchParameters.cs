using System;

namespace SytaDor.NmLaunchComm
{
    /// <summary>
    /// Carries the values passed when the network manager is launched; only the encrypted password
    /// is held here.
    /// </summary>
    public class NmLaunchParameters
    {
        /// <summary>
        /// Gets/Sets the encrypted session password
        /// </summary>
        /// <returns>A string containing the encrypted password</returns>
        public string EncryptedPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Overrides the Object.ToString() method. Returns a string representation of the object
        /// created in the class.
        /// </summary>
        /// <returns>A string representing the data in this object.</returns>
        public override string ToString()
        {
            // ToString yields only the encrypted password and returns null when none has been set.
            return EncryptedPassword;
        }

    }
}
