/*
 * Groups a source user entry, its settings blob and a list of destination user entries into one
 * object, and the constructor gives each an empty instance so that none starts out null.
 */
using System.Collections.Generic;
using IpPbxBLOB;
using SWConfigDataClientLib.Proxies.Users;

namespace SpeedDialAssistent
{
    public class SpeedDialWorkerData
    {
        public UserEntry SourceUserEntry { get; set; }
        public UserSettings SourceUserBlob { get; set; }
        public List<UserEntry> DestinationUserCollection { get; set; }

        /// <summary>
        /// Both properties read through to SourceUserBlob on each access, so assigning a new blob
        /// changes what they return.
        /// </summary>
        public int SourceUserNameKeyCount { get { return SourceUserBlob.m_iNumberOfNameKeys; } }
        public CNameKeySetting[] SourceUserNameKeys { get { return SourceUserBlob.m_NameKeySettings; } }

        public SpeedDialWorkerData()
        {
            SourceUserEntry = new UserEntry();
            SourceUserBlob = new UserSettings();
            DestinationUserCollection = new List<UserEntry>();
        }
    }
}
