// Stand-in for the maker's configuration client library: the signed-in user's id and roles.
using System.Linq;
using System.Xml.Linq;
using SWConfigDataClientLib.WSPhoneClientFacade;

namespace SWConfigDataClientLib.Proxies.PhoneClient
{
    public class PhoneClientFacade
    {
        private LibManager m_Manager;
        private XElement m_User;

        internal PhoneClientFacade(LibManager manager)
        {
            m_Manager = manager;
        }

        /// <summary>Signs in on first use; a refused sign-in throws SBaseException.</summary>
        private XElement User
        {
            get
            {
                if (m_User == null)
                    m_User = m_Manager.SignIn();
                return m_User;
            }
        }

        public int GetCurrentUserID()
        {
            return (int)User.Attribute("Id");
        }

        public bool HasRole(BuildInRoles role)
        {
            return ((string)User.Attribute("Roles") ?? "").Split(' ').Contains(role.ToString());
        }

        public void FreeForReuse()
        {
            m_User = null;
        }
    }
}
