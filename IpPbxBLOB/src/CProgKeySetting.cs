/*
 * Serializable holder of three ints for one programmable key, with a copy constructor that
 * CPhoneSettings uses to clone its key array and an op_Assign that copies all three values unless
 * given the same instance.
 */
using System;

/// <summary>
/// Lets runtime serializers that honor this attribute, such as BinaryFormatter, write and read the
/// three int fields.
/// </summary>
[Serializable]
public class CProgKeySetting : IDisposable
{
    // Fields
    private int m_iItspKeyCode;
    private int m_iSortOfKey;
    private int m_iMapping;

    // Methods (Instance)
    public CProgKeySetting(CProgKeySetting objProgKeySetting)
    {
        this.op_Assign(objProgKeySetting);
    }

    public CProgKeySetting() : base()
    {
        ItspKeyCode = 0;
        Mapping = 0;
        SortOfKey = 0;
    }

    public bool op_Assign(CProgKeySetting objother)
    {
        bool b;

        if (this != objother)
        {
            ItspKeyCode = objother.ItspKeyCode;
            Mapping = objother.Mapping;
            SortOfKey = objother.SortOfKey;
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
    public int ItspKeyCode
    {
        set { m_iItspKeyCode = value; }
        get { return m_iItspKeyCode; }
    }

    public int SortOfKey
    {
        set { m_iSortOfKey = value; }
        get { return m_iSortOfKey; }
    }

    public int Mapping
    {
        set { m_iMapping = value; }
        get { return m_iMapping; }
    }

    /// <summary>
    /// CPhoneSettings.SetProgKeyNumber calls Dispose on dropped keys, which changes no field here.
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
        GC.SuppressFinalize(this);
    }
}
