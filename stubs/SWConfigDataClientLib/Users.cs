// Stand-in for the maker's configuration client library: the server's users and their
// configuration data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SWConfigDataClientLib.Data;
using SWConfigDataSharedLib.Exceptions;

namespace SWConfigDataClientLib.Proxies.Users
{
    public class UserEnum
    {
        private LibManager m_Manager;

        internal UserEnum(LibManager manager)
        {
            m_Manager = manager;
        }

        public UserEntryCollection PrimaryCollection { get; private set; }

        /// <summary>
        /// Reads the users whose names match the filter, with the SQL LIKE wildcards % and _.
        /// </summary>
        public void ExecuteNameFilter(string nameFilter, OrderByList orderBy)
        {
            XDocument server = m_Manager.SignIn().Document;
            Regex like = new Regex("^" + Regex.Escape(nameFilter).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
            PrimaryCollection = new UserEntryCollection();
            foreach (XElement user in server.Root.Elements("User"))
            {
                if (like.IsMatch((string)user.Attribute("Name")))
                    PrimaryCollection.Add(new UserEntry(m_Manager.ServerFile, user));
            }
        }

        public void FreeForReuse()
        {
            PrimaryCollection = null;
        }
    }

    public class UserEntryCollection : List<UserEntry>
    {
        public UserEntrySortableCollection CreateSortableFilterCollection()
        {
            return new UserEntrySortableCollection(this);
        }
    }

    public class UserEntrySortableCollection : List<UserEntry>
    {
        public enum SortableAttributes { FirstNameSortDesc }

        internal UserEntrySortableCollection(IEnumerable<UserEntry> entries) : base(entries) { }

        public void Sort(SortableAttributes attribute)
        {
            List<UserEntry> sorted = this.OrderByDescending(u => u.FirstName, StringComparer.CurrentCultureIgnoreCase).ToList();
            Clear();
            AddRange(sorted);
        }
    }

    public class UserEntry
    {
        private string m_ServerFile;
        private byte[] m_ConfigData = new byte[0];

        public UserEntry() { }

        internal UserEntry(string serverFile, XElement user)
        {
            m_ServerFile = serverFile;
            UserID = (int)user.Attribute("Id");
            Name = (string)user.Attribute("Name");
            FirstName = (string)user.Attribute("FirstName");
            ShortName = (string)user.Attribute("ShortName");
            m_ConfigData = Convert.FromBase64String((string)user.Attribute("ConfigData") ?? "");
        }

        public int UserID { get; private set; }
        public string Name { get; private set; }
        public string ShortName { get; private set; }
        internal string FirstName { get; private set; }

        public byte[] GetUserConfigData()
        {
            return m_ConfigData;
        }

        /// <summary>Changes this entry only; Update writes it to the server.</summary>
        public void SetUserConfigData(byte[] configData)
        {
            m_ConfigData = configData;
        }

        public void Update(bool refresh)
        {
            LibManager.Change(m_ServerFile, server =>
            {
                XElement user = server.Root.Elements("User").FirstOrDefault(u => (int)u.Attribute("Id") == UserID);
                if (user == null)
                    throw new UserDbException("The user " + UserID + " does not exist on the server.");
                user.SetAttributeValue("ConfigData", Convert.ToBase64String(m_ConfigData));
            });
        }
    }
}
