/*
 * Holds one hot-key binding as ints: Ctrl, Shift and Alt values, a key, a scan code and a command,
 * plus IsRegistered and Dirty bools. Each CNameKeySetting creates one and shares it with any
 * setting copied from it.
 */
using System;

public class HotKeyStruct : IDisposable
{
    // Fields
    private int m_bCtrl;
    private int m_bShift;
    private int m_bAlt;
    private int m_uKey;
    private int m_ScanCode;
    private int m_iCommand;
    private bool m_bIsRegistered;
    private bool m_bDirty;

    // Methods (Instance)
    public HotKeyStruct(HotKeyStruct objHotKeyStruct)
    {
        this.op_Assign(objHotKeyStruct);
    }

    /// <summary>
    /// IsRegistered and Dirty are not set here and start false.
    /// </summary>
    public HotKeyStruct() : base()
    {
        Alt = 0;
        Ctrl = 0;
        Shift = 0;
        Command = 0;
        ScanCode = 0;
        Key = 0;
    }

    /// <summary>
    /// Copies the six int fields only; IsRegistered and Dirty keep the target's own values, so an
    /// object made by the copy constructor starts unregistered and not dirty. Returns false without
    /// copying when objother is this instance.
    /// </summary>
    public bool op_Assign(HotKeyStruct objother)
    {
        bool b;

        if (objother != this)
        {
            Alt = objother.Alt;
            Ctrl = objother.Ctrl;
            Shift = objother.Shift;
            Command = objother.Command;
            ScanCode = objother.ScanCode;
            Key = objother.Key;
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
    public int Ctrl
    {
        set { m_bCtrl = value; }
        get { return m_bCtrl; }
    }

    public int Shift
    {
        set { m_bShift = value; }
        get { return m_bShift; }
    }

    public int Alt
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
    
    public bool IsRegistered
    {
        set { m_bIsRegistered = value; }
        get { return m_bIsRegistered; }
    }

    public bool Dirty
    {
        set { m_bDirty = value; }
        get { return m_bDirty; }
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
