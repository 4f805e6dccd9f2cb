/*
 * Holds an NtiSite and, when constructed, starts its own thread that runs Run, so each instance
 * owns one thread.
 */
namespace SytaDor
{
    public class NtiNetMsgPersister
    {
        private static long maxTryDelay = 5000; // msec
        private static long tryDelay = 100; // msec
        private static string msgFolder = "/trident/persist/";
        private static System.Collections.Hashtable Sites = new System.Collections.Hashtable();
        private System.Threading.Thread threadField;
        private NtiSite ntiSite;
        private System.Collections.ArrayList netMsgs = new System.Collections.ArrayList();

        public NtiNetMsgPersister(NtiSite ntiSite)
        {
            this.ntiSite = ntiSite;
            // The thread starts inside the constructor, so Run may begin before the caller
            // receives the object.
            this.threadField = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
            this.threadField.Start();
        }

        public void Run()
        {
        }
    }
}
