// Stand-in for the maker's configuration client library: only the members that the program calls.
// The IpPbx server at address A is the XML file A.xml in the folder named by the environment
// variable IPPBX_SERVER_DIR (stubs/IpPbxServer holds a sample).
using System;
using System.IO;
using System.Xml.Linq;
using SWConfigDataClientLib.Proxies.PhoneClient;
using SWConfigDataClientLib.Proxies.Users;
using SWConfigDataSharedLib.Exceptions;

namespace SWConfigDataClientLib
{
    public class SProxyObject
    {
        public enum BaseProtocol { HTTP }

        public enum AuthenticationMode { Windows, Anonymous, UsernamePassword }
    }

    /// <summary>
    /// Holds the connection settings and hands out the proxies that use them.
    /// </summary>
    public class LibManager
    {
        private static readonly object s_FileLock = new object();

        public SProxyObject.BaseProtocol BaseProtocol { get; set; }
        public SProxyObject.AuthenticationMode AuthenticationMode { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string WSBaseUrl { get; set; }

        public PhoneClientFacade GetPhoneClientFacade()
        {
            return new PhoneClientFacade(this);
        }

        public UserEnum GetUserEnum()
        {
            return new UserEnum(this);
        }

        internal string ServerFile
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("IPPBX_SERVER_DIR") ?? "", WSBaseUrl + ".xml"); }
        }

        /// <summary>
        /// Reads the server's users; a missing file is a server that cannot be reached.
        /// </summary>
        internal static XDocument Load(string serverFile)
        {
            lock (s_FileLock)
            {
                if (!File.Exists(serverFile))
                    throw new SBaseException("The IpPbx server '" + Path.GetFileNameWithoutExtension(serverFile) + "' cannot be reached.");
                return XDocument.Load(serverFile);
            }
        }

        /// <summary>
        /// Applies change to the server's users and writes them back.
        /// </summary>
        internal static void Change(string serverFile, Action<XDocument> change)
        {
            lock (s_FileLock)
            {
                XDocument server = Load(serverFile);
                change(server);
                server.Save(serverFile);
            }
        }

        /// <summary>
        /// The user that these settings sign in: by name and password, or by the Windows account
        /// that runs the program. Anonymous access, a wrong password and an unknown user are
        /// refused.
        /// </summary>
        internal XElement SignIn()
        {
            foreach (XElement user in Load(ServerFile).Root.Elements("User"))
            {
                if (AuthenticationMode == SProxyObject.AuthenticationMode.UsernamePassword
                    && (string)user.Attribute("Name") == Username && (string)user.Attribute("Password") == Password)
                    return user;
                if (AuthenticationMode == SProxyObject.AuthenticationMode.Windows
                    && (string)user.Attribute("WindowsAccount") == Environment.UserName)
                    return user;
            }
            throw new SBaseException("The IpPbx server refused the sign-in (" + AuthenticationMode + ").");
        }
    }
}

namespace SWConfigDataClientLib.Data
{
    /// <summary>The ordering of a query; an empty list leaves the server's order.</summary>
    public class OrderByList { }
}

namespace SWConfigDataClientLib.WSPhoneClientFacade
{
    public enum BuildInRoles { SystemAdmin, UserAdmin, PhoneBookAdmin }
}
