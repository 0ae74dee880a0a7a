/*
 * Wraps one dial-number string that defaults to empty, with a copy constructor and an op_Assign
 * that copy it across unless both references are the same object.
 */
using System;

public class CHistoryEntry : IDisposable
{
    // Fields
    private string m_szDialnumber;

    // Methods (Instance)
    public CHistoryEntry(CHistoryEntry objHistoryEntry)
    {
        this.op_Assign(objHistoryEntry);
    }

    public CHistoryEntry() : base()
    {
        DialNumber = "";
    }

    private void CleanUp()
    {
    }

    /// <summary>
    /// Returns false only on self-assignment; a null objother throws when its field is read.
    /// </summary>
    public bool op_Assign(CHistoryEntry objother)
    {
        bool b;

        if (this != objother)
        {
            DialNumber = objother.m_szDialnumber;
            b = true;
        }
        else
        {
            b = false;
        }
        return b;
    }

    // Properties
    public string DialNumber
    {
        set { m_szDialnumber = value; }
        get { return m_szDialnumber; }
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
