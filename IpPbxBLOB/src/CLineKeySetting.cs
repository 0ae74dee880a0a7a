/*
 * Holds one line key's settings as three strings and six ints. The default constructor sets the
 * ints to 0 and the strings to "". The copy constructor and op_Assign copy all nine fields from
 * another instance. Dispose(true) routes through the protected virtual overload, so subclasses can
 * extend cleanup.
 */
using System;

/// <summary>
/// Settings for one line key. The int flags hold 0 for off.
/// </summary>
public class CLineKeySetting : IDisposable
{
    // Fields
    private string m_szExtensionOutgoing;
    private string m_szExtensionIncoming;
    private int m_bExtOutByAdmin;
    private int m_bHideDialnumber;
    private string m_szTitle;
    private int m_bEnableWrapUpTime;
    /// <summary>
    /// Plain int with no range check; the setter, the copy and op_Assign all take any value,
    /// negative included.
    /// </summary>
    private int m_iWrapUpTimeout;
    private int m_bLineDisabled;
    private int m_bDefaultLine;

    // Methods (Instance)
    public CLineKeySetting(CLineKeySetting objLineKeySetting)
    {
        // Copy constructor; a null argument throws inside op_Assign.
        this.op_Assign(objLineKeySetting);
    }

    /// <summary>
    /// Every string starts as "", so the string properties are never null unless a caller assigns
    /// null.
    /// </summary>
    public CLineKeySetting() : base()
    {
        EnableWrapUpTime = 0;
        ExtOutByAdmin = 0;
        HideDialNumber = 0;
        LineDisabled = 0;
        WrapUpTimeout = 0;
        DefaultLine = 0;
        ExtensionInComing = "";
        ExtensionOutGoing = "";
        Title = "";
    }

    /// <summary>
    /// Copies every field one by one. Strings are immutable, so sharing their references means
    /// later changes to the source never reach this copy. Example: after a.op_Assign(b), setting
    /// b.Title = "x" leaves a.Title unchanged.
    /// </summary>
    public bool op_Assign(CLineKeySetting objother)
    {
        bool b;

        // The class declares no != operator, so this is a reference comparison. A null objother
        // passes this test and then throws when objother.ExtensionOutGoing is read.
        if (this != objother)
        {
            // Returns false and leaves this instance unchanged when it is passed itself.
            ExtensionOutGoing = objother.ExtensionOutGoing;
            ExtOutByAdmin = objother.ExtOutByAdmin;
            ExtensionInComing = objother.ExtensionInComing;
            Title = objother.Title;
            HideDialNumber = objother.HideDialNumber;
            EnableWrapUpTime = objother.EnableWrapUpTime;
            WrapUpTimeout = objother.WrapUpTimeout;
            LineDisabled = objother.LineDisabled;
            DefaultLine = objother.DefaultLine;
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
    public string ExtensionOutGoing
    {
        set { m_szExtensionOutgoing = value; }
        get { return m_szExtensionOutgoing; }
    }

    public string ExtensionInComing
    {
        set { m_szExtensionIncoming = value; }
        get { return m_szExtensionIncoming; }
    }

    public string Title
    {
        set { m_szTitle = value; }
        get { return m_szTitle; }
    }

    public int ExtOutByAdmin
    {
        set { m_bExtOutByAdmin = value; }
        get { return m_bExtOutByAdmin; }
    }

    public int HideDialNumber
    {
        set { m_bHideDialnumber = value; }
        get { return m_bHideDialnumber; }
    }

    public int EnableWrapUpTime
    {
        set { m_bEnableWrapUpTime = value; }
        get { return m_bEnableWrapUpTime; }
    }

    public int WrapUpTimeout
    {
        set { m_iWrapUpTimeout = value; }
        get { return m_iWrapUpTimeout; }
    }

    public int LineDisabled
    {
        set { m_bLineDisabled = value; }
        get { return m_bLineDisabled; }
    }

    public int DefaultLine
    {
        set { m_bDefaultLine = value; }
        get { return m_bDefaultLine; }
    }

    /// <summary>
    /// Only Dispose() calls this in the code here, always with true. An override can add its own
    /// cleanup and still reach CleanUp through the base call.
    /// </summary>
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
        // No finalizer is declared here, so this call only matters for a subclass that adds one.
        GC.SuppressFinalize(this);
    }
}
