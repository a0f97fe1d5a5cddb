// Stand-in for the content server's SDK (no registry serves it): sign-in and the connection. A plain
// stand-in, not real authentication: the server is reached only as localhost, and a standard
// sign-in knows only the built-in account Administrator with an empty password.
using System;
using System.Collections.Generic;

using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    public enum AuthenticationFlags
    {
        Standard,
        Anonymous,
        WindowsAuthentication
    }

    public class Connection
    {
        internal Connection(long userId)
        {
            UserID = userId;
            WebServiceManager = new WebServiceManager(userId);
        }

        public bool IsConnected { get; internal set; } = true;
        public long UserID { get; }
        public WebServiceManager WebServiceManager { get; }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Results
{
    public class LogInResult
    {
        public bool Success { get; internal set; }
        public Connection Connection { get; internal set; }
        public Exception Exception { get; internal set; }
        public Dictionary<string, string> ErrorMessages { get; } = new Dictionary<string, string>();
    }
}

namespace Autodesk.DataManagement.Client.Framework.Vault.Library
{
    public static class ConnectionManager
    {
        public static LogInResult LogIn(string server, string vault, string userName, string password, AuthenticationFlags flags, object progress)
        {
            LogInResult result = new LogInResult();
            if (!string.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase))
                result.Exception = new Exception("The server " + server + " can't be reached");
            else if (flags == AuthenticationFlags.Standard && (userName != "Administrator" || password != ""))
                result.ErrorMessages["LogIn"] = "The user name or password is wrong";
            else
            {
                result.Success = true;
                result.Connection = new Connection(flags == AuthenticationFlags.Standard ? Server.AdministratorId : Server.AccountId(userName));
            }
            return result;
        }

        public static void LogOut(Connection connection)
        {
            // Only marks the connection closed; the SDK also ends the session on the server.
            connection.IsConnected = false;
        }
    }
}
