/*
 * Holds the four strings and the one int of a URL key as plain get/set properties over private
 * fields, with no checks on what is set. A new instance starts with every string empty rather than
 * null and the int at zero.
 */
using System;

/// <summary>
/// Settings for one URL key: the command it runs, its directory, its title and bitmap.
/// </summary>
public class CUrlSetting
{
    // Fields
    private string m_szCommandLine;
    private string m_szCurrentDirectory;
    private string m_szTitle;
    private string m_szUserBitmap;
    private int m_bUserBitmapPathValidated;

    // Methods (Instance)
    public CUrlSetting() : base()
    {
        // A fresh instance therefore gives no null string, but the setters still accept null, so
        // this lasts only until a caller assigns one.
        CommandLine = "";
        CurrentDirectory = "";
        Title = "";
        UserBitmap = "";
        UserBitmapPathValidated = 0;
    }

    // Properties
    public string CommandLine
    {
        set { m_szCommandLine = value; }
        get { return m_szCommandLine; }
    }

    public string CurrentDirectory
    {
        set { m_szCurrentDirectory = value; }
        get { return m_szCurrentDirectory; }
    }

    public string Title
    {
        set { m_szTitle = value; }
        get { return m_szTitle; }
    }

    public string UserBitmap
    {
        set { m_szUserBitmap = value; }
        get { return m_szUserBitmap; }
    }

    public int UserBitmapPathValidated
    {
        set { m_bUserBitmapPathValidated = value; }
        get { return m_bUserBitmapPathValidated; }
    }
}
