// Stand-in for the QuickBooks SDK (QBFC 11) COM class QBSessionManager. QuickBooks desktop is a host program that is
// not here: opening a connection fails as it does on a machine without QuickBooks, with a COMException saying so.
using System.Runtime.InteropServices;

namespace QBFC11Lib
{
    public class QBSessionManager
    {
        private bool connectionOpen;
        private string sessionFile;

        public void OpenConnection(string appID, string appName)
        {
            throw new COMException("Could not start QuickBooks for \"" + appName + "\": QuickBooks desktop is not installed on this machine (QBFC11Lib stand-in).");
        }

        public void BeginSession(string qbFile, ENOpenMode openMode)
        {
            if (!connectionOpen) throw new COMException("BeginSession: no connection to QuickBooks is open.");
            sessionFile = qbFile;
        }

        public IMsgSetRequest CreateMsgSetRequest(string country, short qbXMLMajorVersion, short qbXMLMinorVersion)
        {
            if (sessionFile == null) throw new COMException("CreateMsgSetRequest: no QuickBooks session has begun.");
            throw new COMException("CreateMsgSetRequest: QuickBooks desktop is not installed on this machine (QBFC11Lib stand-in).");
        }

        public IMsgSetResponse DoRequests(IMsgSetRequest request)
        {
            throw new COMException("DoRequests: no QuickBooks session has begun.");
        }

        /// <summary>Ends the session if one has begun (callers end it in finally blocks, also after a failed open).</summary>
        public void EndSession()
        {
            sessionFile = null;
        }

        public void CloseConnection()
        {
            connectionOpen = false;
        }
    }
}
