/*
 * Connects to a configuration-data client library to read the current user's roles and a filtered
 * user list, and to read and rewrite each user's stored settings blob. A constructor records
 * credentials and server, then Init builds the LibManager and gets a phone-client facade and a
 * user enumerator from it. The instance methods use those two objects only after CheckLibManager
 * confirms that setup worked. The static methods need no connection of their own and work on a
 * UserEntry the caller already holds, such as one from GetUserCollection. SetUserNameKeys chains
 * GetUserBlob and SetUserBlob into a read-modify-write of the name-key part of the blob.
 */
using System;
using System.Diagnostics;
using System.Linq;
using IpPbxBLOB;
using SWConfigDataClientLib;
using SWConfigDataClientLib.Proxies.Users;
using SWConfigDataClientLib.Proxies.PhoneClient;
using SWConfigDataClientLib.WSPhoneClientFacade;
using SWConfigDataSharedLib.Exceptions;
using SWConfigDataSharedLib.Tracing;

namespace SpeedDialAssistent
{
    public class CDSlib
    {
        static STraceInfo _Log = new STraceInfo(new TraceSwitch("CDSlib", "CDSlib", "2"), typeof(CDSlib));

        /// <summary>
        /// Null after a failed Init, which is the condition CheckLibManager tests.
        /// </summary>
        LibManager _LibManager;

        /// <summary>
        /// Holds the credentials given to the constructor and is also the object that GetUserInfo
        /// fills in and returns.
        /// </summary>
        UserInfo _UserInfo;
        UserEnum _UserEnum;
        PhoneClientFacade _PhoneClientFacade;

        /// <summary>
        /// No credentials and no server, so Init chooses Windows authentication against localhost.
        /// </summary>
        public CDSlib()
        {
            _UserInfo = new UserInfo();
            _UserInfo.Username = string.Empty;
            _UserInfo.Password = string.Empty;
            _UserInfo.ServerAddress = string.Empty;
            Init();
        }

        /// <summary>
        /// Server only: Init uses anonymous access to that server, or Windows authentication on
        /// localhost if the string is empty.
        /// </summary>
        public CDSlib(string server)
        {
            _UserInfo = new UserInfo();
            _UserInfo.Username = string.Empty;
            _UserInfo.Password = string.Empty;
            _UserInfo.ServerAddress = server;
            Init();
        }

        /// <summary>
        /// If either username or password is empty, Init ignores both and behaves as the
        /// server-only constructor does.
        /// </summary>
        public CDSlib(string username, string password, string server)
        {
            _UserInfo = new UserInfo();
            _UserInfo.Username = username;
            _UserInfo.Password = password;
            _UserInfo.ServerAddress = server;
            Init();
        }

        /// <summary>
        /// Releases the facade and enumerator through FreeForReuse when the object is collected;
        /// the null checks cover an Init that failed before either one was obtained.
        /// </summary>
        ~CDSlib()
        {
            if (_PhoneClientFacade != null)
            {
                _PhoneClientFacade.FreeForReuse();
                _PhoneClientFacade = null;
            }
            if (_UserEnum != null)
            {
                _UserEnum.FreeForReuse();
                _UserEnum = null;
            }
        }

        /// <summary>
        /// Any failure here is only logged. The constructor still returns, and the manager is
        /// dropped, so later calls stop in CheckLibManager.
        /// </summary>
        private void Init()
        {
            _Log.TraceInfo("Init", "()");
            try
            {
                _LibManager = new LibManager();
                _LibManager.BaseProtocol = SWConfigDataClientLib.SProxyObject.BaseProtocol.HTTP;

                // Credentials count only when both are non-empty; for example, a username with an
                // empty password takes this branch.
                if (string.IsNullOrEmpty(_UserInfo.Username) || string.IsNullOrEmpty(_UserInfo.Password))
                {
                    // Example: an empty server gives Windows authentication, while a server such
                    // as "pbx1" gives Anonymous.
                    if (string.IsNullOrEmpty(_UserInfo.ServerAddress))
                        _LibManager.AuthenticationMode = SWConfigDataClientLib.SProxyObject.AuthenticationMode.Windows;
                    else
                        _LibManager.AuthenticationMode = SWConfigDataClientLib.SProxyObject.AuthenticationMode.Anonymous;
                }
                else
                {
                    _LibManager.Username = _UserInfo.Username;
                    _LibManager.Password = _UserInfo.Password;
                    _LibManager.AuthenticationMode = SWConfigDataClientLib.SProxyObject.AuthenticationMode.UsernamePassword;
                }

                // An empty server address becomes localhost here, matching the
                // Windows-authentication choice made above.
                if (string.IsNullOrEmpty(_UserInfo.ServerAddress))
                    _LibManager.WSBaseUrl = "localhost";
                else
                    _LibManager.WSBaseUrl = _UserInfo.ServerAddress;

                // These two calls are the last steps; if either throws, the catch nulls the
                // manager even though the facade may already be assigned.
                _PhoneClientFacade = _LibManager.GetPhoneClientFacade();
                _UserEnum = _LibManager.GetUserEnum();
            }
            catch (Exception e)
            {
                _Log.TraceException(e, true);
                _LibManager = null;
            }
        }

        /// <summary>
        /// Throws instead of returning, so every public instance method stops before touching the
        /// service when setup failed.
        /// </summary>
        private void CheckLibManager(string methodName)
        {
            if (_LibManager == null)
            {
                _Log.TraceError(methodName, "LibManager not initialized");
                throw new Exception("LibManager not initialized");
            }
        }

        public UserInfo GetUserInfo()
        {
            _Log.TraceInfo("GetUserInfo", "()");
            CheckLibManager("GetUserInfo");

            try
            {
                // Fields are written into the shared _UserInfo one at a time; if a role query
                // throws, the earlier fields keep their new values and this call does not set
                // IsAuthenticated.
                _UserInfo.UserId = _PhoneClientFacade.GetCurrentUserID();
                _UserInfo.IsSystemAdmin = _PhoneClientFacade.HasRole(BuildInRoles.SystemAdmin);
                _UserInfo.IsUserAdmin = _PhoneClientFacade.HasRole(BuildInRoles.UserAdmin);
                _UserInfo.IsPhonebookAdmin = _PhoneClientFacade.HasRole(BuildInRoles.PhoneBookAdmin);
                _UserInfo.IsAuthenticated = true;
                _Log.TraceInfo("GetUserInfo", "{0} ({1})", _UserInfo.Username, _UserInfo.UserId);
                // The returned object is the instance held by this class, so a later call
                // overwrites what an earlier caller received.
                return _UserInfo;
            }
            catch (UserDbException e1)
            {
                _Log.TraceException(e1, true);
                throw e1;
            }
            catch (SBaseException e2)
            {
                _Log.TraceException(e2, true);
                throw e2;
            }
            catch (Exception e3)
            {
                _Log.TraceException(e3, true);
                throw e3;
            }
        }

        public UserEntrySortableCollection GetUserCollection(string nameFilterString)
        {
            _Log.TraceInfo("GetUserCollection", "({0})", nameFilterString);
            CheckLibManager("GetUserCollection");

            try
            {
                // The filter result lands in _UserEnum.PrimaryCollection, which the next lines
                // read; an empty OrderByList is passed as the ordering.
                _UserEnum.ExecuteNameFilter(nameFilterString, new SWConfigDataClientLib.Data.OrderByList());
                _Log.TraceInfo("GetUserCollection", "{0} entries received", _UserEnum.PrimaryCollection.Count);
                UserEntrySortableCollection sc = _UserEnum.PrimaryCollection.CreateSortableFilterCollection();
                // An empty result is turned into an exception, so callers never receive an empty
                // collection.
                if (sc == null || sc.Count < 1)
                    throw new Exception("Received user collection is empty.");
                return sc;
            }
            catch (UserDbException e1)
            {
                _Log.TraceException(e1, true);
                throw e1;
            }
            catch (SBaseException e2)
            {
                _Log.TraceException(e2, true);
                throw e2;
            }
            catch (Exception e3)
            {
                _Log.TraceException(e3, true);
                throw e3;
            }
        }

        public static UserSettings GetUserBlob(UserEntry userEntry)
        {
            _Log.TraceInfo("GetUserBlob", "'{0}' ({1})", userEntry.Name, userEntry.UserID);
            try
            {
                UserSettings us = new UserSettings();
                byte[] sBLOB = userEntry.GetUserConfigData();
                // A zero-length blob is rejected before SetBLOB is reached.
                if (sBLOB.Length == 0)
                {
                    throw new BlobException("The BLOB size is invalid. BLOB cannot be loaded.");
                }
                us.SetBLOB(sBLOB);

                _Log.TraceInfo("GetUserBlob", "'{0}' ({1}) loaded", userEntry.Name, userEntry.UserID);
                return us;
            }
            catch (BlobException be)
            {
                _Log.TraceException(be, true);
                throw be;
            }
            catch (Exception e)
            {
                _Log.TraceException(e, true);
                throw e;
            }
        }

        public static void SetUserBlob(UserEntry userEntry, UserSettings userBlob)
        {
            _Log.TraceInfo("SetUserBlob", "'{0}' ({1})", userEntry.Name, userEntry.UserID);
            try
            {
                // The settings are turned into a byte array and stored on the entry, then
                // Update(true) writes the entry back.
                userEntry.SetUserConfigData(userBlob.GetBLOB());
                userEntry.Update(true);
                _Log.TraceInfo("SetUserBlob", "'{0}' ({1}) saved", userEntry.Name, userEntry.UserID);
            }
            catch (BlobException be)
            {
                _Log.TraceException(be, true);
                throw be;
            }
            catch (Exception e)
            {
                _Log.TraceException(e, true);
                throw e;
            }
        }

        public static void SetUserNameKeys(UserEntry userEntry, CNameKeySetting[] nameKeys, int numberOfNameKeys)
        {
            _Log.TraceInfo("SetUserNameKeys", "'{0}' ({1})", userEntry.Name, userEntry.UserID);
            try
            {
                // Loads the stored blob first, so the written blob starts from the user's existing
                // settings rather than from a new UserSettings.
                UserSettings us = GetUserBlob(userEntry);
                _Log.TraceInfo("SetUserNameKeys", "'{0}' ({1}) loaded", userEntry.Name, userEntry.UserID);
                // The count and the array are stored as given; nothing here checks that
                // numberOfNameKeys matches nameKeys.Length.
                us.m_iNumberOfNameKeys = numberOfNameKeys;
                us.m_NameKeySettings = nameKeys;
                SetUserBlob(userEntry, us);
                _Log.TraceInfo("SetUserNameKeys", "'{0}' ({1}) updated", userEntry.Name, userEntry.UserID);
            }
            catch (BlobException be)
            {
                _Log.TraceException(be, true);
                throw be;
            }
            catch (Exception e)
            {
                _Log.TraceException(e, true);
                throw e;
            }
        }
    }
}
