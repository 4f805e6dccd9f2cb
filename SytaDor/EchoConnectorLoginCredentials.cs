/*
 * Holds a username and password, defaulting to a preset username and an empty password, and writes
 * or reads them to a stream as two strings through StringByteShift, username first.
 */
using System.Text;
using System.IO;

namespace SytaDor
{
    public class EchoConnectorLoginCredentials
    {
        private string username = "admin";
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        private string password = "";
        public string Password
        {
            get { return password; }
            set { password = value; }
        }


        /// <summary>
        /// Adds one per field plus each string's character count; with the defaults, 1 + 5 + 1 + 0
        /// gives 7.
        /// </summary>
        public int GetLen()
        {
            int len = 0;
            len++; //login 
            len += username.Length;
            len++; //password
            len += password.Length;
            return len;
        }



        public EchoConnectorLoginCredentials()
        {

        }
        public EchoConnectorLoginCredentials(string username, string password)
        {
            this.username = username;
            this.password = password;
        }

        // This needs to be consistent with the Decode below!
        public void Encode(Stream s)
        {
            StringByteShift.PutString(username, s);
            StringByteShift.PutString(password, s);
        }

        /// <summary>
        /// Reads in the same order Encode writes; reversing either side would swap username and
        /// password.
        /// </summary>
        public void Decode(Stream s)
        {
            username = StringByteShift.GetString(s);
            password = StringByteShift.GetString(s);
        }
    }
}
