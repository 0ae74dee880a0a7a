/*
 * Holds the settings behind one name key: a dial number and title, three int dial options, a user
 * bitmap name with change, full-path and validation state, Ctrl, Shift and Alt bools with key,
 * scan code and command ints, and an attached HotKeyStruct. The copy constructor and op_Assign
 * copy most of these, but the HotKeyStruct is taken by reference rather than cloned, so objects
 * copied from each other share one hot-key instance.
 */
using System;

public class CNameKeySetting : IDisposable
{
    // Fields
    private string m_szDialnumber;
    private int m_bDeleteBeforeDial;
    private int m_bDialImmediately;
    private int m_bDirectCall;
    private string m_szTitle;
    private string m_szUserBitmap;
    private bool m_bUserBitmapChanged;
    private string m_szUserBitmapFullPath;
    private bool m_bUserBitmapPathValidated;
    private bool m_bCtrl;
    private bool m_bShift;
    private bool m_bAlt;
    private int m_uKey;
    private int m_ScanCode;
    private int m_iCommand;
    /// <summary>
    /// Public and reassigned by op_Assign; the default constructor creates its own instance, while
    /// copying points it at the source's instance.
    /// </summary>
    public HotKeyStruct m_pHotKeyStruct;

    // Methods (Instance)
    public CNameKeySetting(CNameKeySetting objNameKeySetting)
    {
        this.op_Assign(objNameKeySetting);
    }

    /// <summary>
    /// UserBitmapFullPath is not set here and stays null, and the two UserBitmap bools stay false.
    /// </summary>
    public CNameKeySetting() : base()
    {
        Alt = false;
        Ctrl = false;
        DeleteBeforeDial = 0;
        DirectCall = 0;
        Shift = false;
        Command = 0;
        ScanCode = 0;
        DialImmediately = 0;
        DialNumber = "";
        Title = "";
        UserBitmap = "";
        Key = 0;
        m_pHotKeyStruct = new HotKeyStruct();
    }

    /// <summary>
    /// Copies twelve values through the properties plus the HotKeyStruct reference;
    /// UserBitmapChanged, UserBitmapFullPath and UserBitmapPathValidated are left alone, so after
    /// the copy constructor they are false, null and false, and on an existing object they keep
    /// their earlier values. Returns false, copying nothing, when objother is this instance.
    /// </summary>
    public bool op_Assign(CNameKeySetting objother)
    {
        bool b;

        if (this != objother)
        {
            Alt = objother.Alt;
            Ctrl = objother.Ctrl;
            DeleteBeforeDial = objother.DeleteBeforeDial;
            DirectCall = objother.DirectCall;
            DialImmediately = objother.DialImmediately;
            Shift = objother.Shift;
            Command = objother.Command;
            ScanCode = objother.ScanCode;
            DialNumber = objother.DialNumber;
            Title = objother.Title;
            UserBitmap = objother.UserBitmap;
            Key = objother.Key;
            // From here on both objects refer to the same HotKeyStruct, so a change made through
            // either m_pHotKeyStruct shows in the other.
            m_pHotKeyStruct = objother.m_pHotKeyStruct;
            b = true;
        }
        else
        {
            b = false;
        }
        return b;
    }

    private void CleanUp()
    {
    }

    // Properties
    public string DialNumber
    {
        set { m_szDialnumber = value; }
        get { return m_szDialnumber; }
    }
    
    public int DeleteBeforeDial
    {
        set { m_bDeleteBeforeDial = value; }
        get { return m_bDeleteBeforeDial; }
    }

    public int DialImmediately
    {
        set { m_bDialImmediately = value; }
        get { return m_bDialImmediately; }
    }

    public int DirectCall
    {
        set { m_bDirectCall = value; }
        get { return m_bDirectCall; }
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
    
    public bool UserBitmapChanged
    {
        set { m_bUserBitmapChanged = value; }
        get { return m_bUserBitmapChanged; }
    }

    public string UserBitmapFullPath
    {
        set { m_szUserBitmapFullPath = value; }
        get { return m_szUserBitmapFullPath; }
    }

    public bool UserBitmapPathValidated
    {
        set { m_bUserBitmapPathValidated = value; }
        get { return m_bUserBitmapPathValidated; }
    }
    
    public bool Ctrl
    {
        set { m_bCtrl = value; }
        get { return m_bCtrl; }
    }
    
    public bool Shift
    {
        set { m_bShift = value; }
        get { return m_bShift; }
    }

    public bool Alt
    {
        set { m_bAlt = value; }
        get { return m_bAlt; }
    }
    
    public int Key
    {
        set { m_uKey = value; }
        get { return m_uKey; }
    }
    
    public int ScanCode
    {
        set { m_ScanCode = value; }
        get { return m_ScanCode; }
    }
    
    public int Command
    {
        set { m_iCommand = value; }
        get { return m_iCommand; }
    }

    protected virtual void Dispose(bool b)
    {
        if (b)
        {
            CleanUp();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
