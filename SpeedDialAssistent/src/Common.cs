/*
 * Builds a display title from the executing assembly's title and file version attributes. The
 * title text comes first, then the version is appended in parentheses, and the result is returned
 * without caching.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;



namespace SpeedDialAssistent
{
    public static class Common
    {
        /// <summary>
        /// Get the title for the application using Assembly information
        /// </summary>
        public static String GetApplicationTitle()
        {
            // Starts empty, so an assembly without a usable title attribute still yields a string
            // and not null.
            string title = string.Empty;

            // Find the version and programe title from AssemblyInfo
            Assembly assembly = Assembly.GetExecutingAssembly();
            object[] attr = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            object[] ver = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);

            // Only the first matching attribute is read.
            if (attr.Length > 0)
            {
                AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attr[0];
                if (!string.IsNullOrEmpty(titleAttribute.Title))
                {
                    title = titleAttribute.Title;
                }
            }

            if (ver.Length > 0)
            {
                AssemblyFileVersionAttribute version = (AssemblyFileVersionAttribute)ver[0];

                if (version.Version != null)
                {
                    title = string.Format("{0} (v{1})", title, version.Version);
                }
            }

            return title;
        }
    }
}
