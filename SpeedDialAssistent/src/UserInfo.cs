/*
 * Holds one user's credentials, server address, numeric id and permission flags as freely settable
 * properties, with no validation or links between them.
 */
namespace SpeedDialAssistent
{
    public class UserInfo
    {
        /// <summary>
        /// Gives a fresh instance empty strings rather than nulls, false for every flag and -1 for
        /// the id.
        /// </summary>
        public UserInfo()
        {
            UserId = -1;

            IsAuthenticated = false;

            IsSystemAdmin = false;

            IsUserAdmin = false;

            IsPhonebookAdmin = false;

            Username = string.Empty;

            Password = string.Empty;

            ServerAddress = string.Empty;
        }



        public string Username
        {
            get;
            set;
        }



        public string Password
        {
            get;
            set;
        }



        /// <summary>
        /// Stays -1, the constructor's default, until a caller assigns an id.
        /// </summary>
        public int UserId
        {
            get;
            set;
        }



        /// <summary>
        /// Kept independently of the admin flags, so nothing here stops an admin flag from being
        /// true while this is false.
        /// </summary>
        public bool IsAuthenticated
        {
            get;
            set;
        }



        public bool IsSystemAdmin
        {
            get;
            set;
        }



        public bool IsUserAdmin
        {
            get;
            set;
        }



        public bool IsPhonebookAdmin
        {
            get;
            set;
        }



        public string ServerAddress
        {
            get;
            set;
        }
    }
}
