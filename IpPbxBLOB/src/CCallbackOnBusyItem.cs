/*
 * Holds one record of six integer date and time parts (year down to second), a peer number, a peer
 * PBX user name, a peer user id, an own extension, an own line and an int signaled value. Every
 * constructor, property and op_Assign is private, so only code inside the class can create, read
 * or change an item, and only Dispose is public.
 */
using System;

public class CCallbackOnBusyItem : IDisposable
{
    // Fields
    private int m_ItemId;
    private int m_year;
    private int m_month;
    private int m_day;
    private int m_hour;
    private int m_minute;
    private int m_second;
    private string m_sPeersNumber;
    private string m_sPeersPbxUserName;
    private int m_PeerUserId;
    private string m_sOwnExtension;
    private int m_bSignaled;
    private int m_iOwnLine;

    // Methods (Instance)
    private CCallbackOnBusyItem(CCallbackOnBusyItem objCallBackOnBusyItem)
    {
        // The new object can never be the argument, so op_Assign always takes its copy branch
        // here; a null argument throws NullReferenceException at the first field read.
        this.op_Assign(objCallBackOnBusyItem);
    }

    /// <summary>
    /// Sets every number to 0 and every string to empty, so a fresh item holds no null string.
    /// </summary>
    private CCallbackOnBusyItem() : base()
    {
        Signaled = 0;
        Day = 0;
        Hour = 0;
        OwnLine = 0;
        ItemId = 0;
        Minute = 0;
        Month = 0;
        PeerUserId = 0;
        Second = 0;
        Year = 0;
        OwnExtension = "";
        PeersNumber = "";
        PeersPbxUserName = "";
    }

    private void CleanUp()
    {
    }

    /// <summary>
    /// Copies all thirteen fields from objother through the setters and returns true; when objother
    /// is this same instance (plain reference comparison, since no operator is overloaded here)
    /// nothing is copied and false is returned. Strings are shared by reference, which still keeps
    /// values apart because .NET strings cannot be changed in place.
    /// </summary>
    private bool op_Assign(CCallbackOnBusyItem objother)
    {
        bool b;

        if (this != objother)
        {
            Signaled = objother.m_bSignaled;
            Day = objother.m_day;
            Hour = objother.m_hour;
            OwnLine = objother.m_iOwnLine;
            ItemId = objother.m_ItemId;
            Minute = objother.m_minute;
            Month = objother.m_month;
            PeerUserId = objother.m_PeerUserId;
            Second = objother.m_second;
            Year = objother.m_year;
            OwnExtension = objother.m_sOwnExtension;
            PeersNumber = objother.m_sPeersNumber;
            PeersPbxUserName = objother.m_sPeersPbxUserName;
            b = true;
        }
        else
        {
            b = false;
        }
        return b;
    }

    // Properties
    private int ItemId
    {
        set { m_ItemId = value; }
        get { return m_ItemId; }
    }

    private int Year
    {
        set { m_year = value; }
        get { return m_year; }
    }

    private int Month
    {
        set { m_month = value; }
        get { return m_month; }
    }

    private int Day
    {
        set { m_day = value; }
        get { return m_day; }
    }

    private int Hour
    {
        set { m_hour = value; }
        get { return m_hour; }
    }

    private int Minute
    {
        set { m_minute = value; }
        get { return m_minute; }
    }

    private int Second
    {
        set { m_second = value; }
        get { return m_second; }
    }

    private string PeersNumber
    {
        set { m_sPeersNumber = value; }
        get { return m_sPeersNumber; }
    }

    private string PeersPbxUserName
    {
        set { m_sPeersPbxUserName = value; }
        get { return m_sPeersPbxUserName; }
    }

    private int PeerUserId
    {
        set { m_PeerUserId = value; }
        get { return m_PeerUserId; }
    }

    private string OwnExtension
    {
        set { m_sOwnExtension = value; }
        get { return m_sOwnExtension; }
    }

    private int Signaled
    {
        set { m_bSignaled = value; }
        get { return m_bSignaled; }
    }

    private int OwnLine
    {
        set { m_iOwnLine = value; }
        get { return m_iOwnLine; }
    }

    /// <summary>
    /// Dispose(true) runs CleanUp, whose body does nothing, so disposing leaves every field as it
    /// was.
    /// </summary>
    protected virtual void Dispose(bool b)
    {
        if (b)
        {
            CleanUp();
        }
    }

    /// <summary>
    /// Runs the managed cleanup path, then tells the garbage collector to skip finalization of this
    /// object.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
