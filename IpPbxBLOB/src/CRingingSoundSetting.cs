/*
 * Holds one ringing-sound entry: name, number and file-name strings, an int ringing interval and a
 * uint level exposed as SWWaveEndpoingRingingLevel. The default constructor zeroes the numbers and
 * sets the strings to empty, and the copy constructor and op_Assign copy all five values unless
 * source and target are one instance.
 */
using System;

public class CRingingSoundSetting : IDisposable
{
    // Fields
    private string m_sName;
    private string m_sNumber;
    private string m_sFilename;
    private int m_RingingInterval;
    private uint m_dwSWWaveEndpointRingingLevel;

    // Methods (Instance)
    public CRingingSoundSetting(CRingingSoundSetting objRingingSoundSetting)
    {
        this.op_Assign(objRingingSoundSetting);
    }

    public CRingingSoundSetting() : base()
    {
        RingingInterval = 0;
        SWWaveEndpoingRingingLevel = 0;
        FileName = "";
        Name = "";
        Number = "";
    }

    private void CleanUp()
    {
    }

    /// <summary>
    /// Returns false and copies nothing on self-assignment; a null objother throws
    /// NullReferenceException on the first property read. Strings are shared, which is enough
    /// because .NET strings cannot be changed in place.
    /// </summary>
    public bool op_Assign(CRingingSoundSetting objother)
    {
        bool b;

        if (this != objother)
        {
            RingingInterval = objother.RingingInterval;
            SWWaveEndpoingRingingLevel = objother.SWWaveEndpoingRingingLevel;
            FileName = objother.FileName;
            Name = objother.Name;
            Number = objother.Number;
            b = true;
        }
        else
        {
            b = false;
        }
        return b;
    }

    // Properties
    public string Name
    {
        set { m_sName = value; }
        get { return m_sName; }
    }

    public string Number
    {
        set { m_sNumber = value; }
        get { return m_sNumber; }
    }

    public string FileName
    {
        set { m_sFilename = value; }
        get { return m_sFilename; }
    }

    public int RingingInterval
    {
        set { m_RingingInterval = value; }
        get { return m_RingingInterval; }
    }

    public uint SWWaveEndpoingRingingLevel
    {
        set { m_dwSWWaveEndpointRingingLevel = value; }
        get { return m_dwSWWaveEndpointRingingLevel; }
    }

    protected virtual void Dispose(bool b)
    {
        if (b)
        {
            CleanUp();
        }
    }

    /// <summary>
    /// Calling it changes no field, so the object keeps its values afterwards.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
