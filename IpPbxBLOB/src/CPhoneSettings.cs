/*
 * Holds a phone's settings: a type string, ring tone and volume ints, a uint of self-labeling
 * flags and an array of programmable-key settings. SetProgKeyNumber resizes that array and sets
 * NumberOfProgKeys to match its length. The NumberOfProgKeys setter and op_Assign store the count
 * without looking at the array, so count and length can differ after them. op_Assign copies the
 * scalars, then builds a new array of copied keys.
 */
using System;

public class CPhoneSettings : IDisposable
{
    // Fields
    public CProgKeySetting[] m_ProgKeySettings;
    private string m_sPhoneType;
    private int m_iNumberOfProgKeys;
    private int m_iRingingToneInternal;
    private int m_iVolumeOfRingingToneInternal;
    private int m_iRingingToneExternal;
    private int m_iVolumeOfRingingToneExternal;
    private int m_iVolumeOfHandsfreeSpeaker;
    private int m_iVolumeOfHandsetSpeaker;
    private int m_iVolumeOfHeadsetSpeaker;
    private int m_iVolumeOfHandsfreeMicrophone;
    private uint m_dwSelfLabelingFlags;

    // Methods (Instance)
    public CPhoneSettings(CPhoneSettings objPhoneSettings)
    {
        this.op_Assign(objPhoneSettings);
    }

    /// <summary>
    /// Starts with an empty key array rather than null, so SetProgKeyNumber can read its Length on
    /// a fresh object.
    /// </summary>
    public CPhoneSettings() : base()
    {
        NumberOfProgKeys = 0;
        RingingToneExternal = 0;
        RingingToneInternal = 0;
        VolumeOfHandsfreeSpeaker = 0;
        VolumeOfHandsfreeMicrophone = 0;
        VolumeOfHandsetSpeaker = 0;
        VolumeOfHeadsetSpeaker = 0;    
        VolumeOfRingingToneInternal = 0;
        VolumeOfRingingToneExternal = 0;
        PhoneType = "";
        SelfLabelingFlags = 0;
        m_ProgKeySettings = new CProgKeySetting[0];
    }

    /// <summary>
    /// Returns true whenever objother is a different object, even if the key copy below fails; on
    /// self-assignment it returns false and copies nothing.
    /// </summary>
    public bool op_Assign(CPhoneSettings objother)
    {
        bool b;

        if (this != objother)
        {
            // The count is copied as a plain value, separate from the array copied below, so it
            // matches the new array only if it matched in objother.
            NumberOfProgKeys = objother.NumberOfProgKeys;
            RingingToneExternal = objother.RingingToneExternal;
            RingingToneInternal = objother.RingingToneInternal;
            VolumeOfHandsetSpeaker = objother.VolumeOfHandsetSpeaker;
            VolumeOfHandsfreeMicrophone = objother.VolumeOfHandsfreeMicrophone;
            VolumeOfHandsfreeSpeaker = objother.VolumeOfHandsfreeSpeaker;
            VolumeOfHeadsetSpeaker = objother.VolumeOfHeadsetSpeaker;
            VolumeOfRingingToneInternal = objother.VolumeOfRingingToneInternal;
            VolumeOfRingingToneExternal = objother.VolumeOfRingingToneExternal;
            PhoneType = objother.PhoneType;
            SelfLabelingFlags = objother.SelfLabelingFlags;
            // Any exception in the array copy, such as objother holding a null array, is caught
            // and written to the console; the scalar fields are already copied by then, and
            // m_ProgKeySettings keeps its previous value (null in the copy constructor) if the
            // failure comes before the new array is assigned.
            try
            {
                // Each key is copied into a new array, so the copy shares no key with the source;
                // empty (null) slots stay empty.
                m_ProgKeySettings = new CProgKeySetting[objother.m_ProgKeySettings.Length];
                for (int i = 0; i < m_ProgKeySettings.Length; i = i + 1)
                    if (objother.m_ProgKeySettings[i] != null)
                    {
                        m_ProgKeySettings[i] = new CProgKeySetting(objother.m_ProgKeySettings[i]);
                    }
            }
            catch (Exception e)
            {
                Console.WriteLine("Unable to allocate Memory for CProgKeySettings", e.Message);
            }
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

    /// <summary>
    /// Resizes the key array to iNumberOfProgKeys and returns that count, or returns -1 and changes
    /// nothing when it is negative. Surviving keys keep their instances, since Array.Resize copies
    /// references into the new array.
    /// </summary>
    public int SetProgKeyNumber(int iNumberOfProgKeys)
    {
        int i, j;
        int r = -1;
        j = m_ProgKeySettings.Length;

        if (iNumberOfProgKeys >= 0) 
        {
            // Shrinking, e.g. length 4 to 2: keys at indexes 2 and 3 are disposed, then the array
            // is cut to 2.
            if (iNumberOfProgKeys < j)
            {
                for (i = iNumberOfProgKeys; i < j; i = i + 1)
                    if (m_ProgKeySettings[i] != null)
                    {
                        m_ProgKeySettings[i].Dispose();
                    }
                Array.Resize(ref m_ProgKeySettings, iNumberOfProgKeys);
            }
            // Growing, e.g. length 2 to 5: the array is extended and indexes 2 to 4 get new
            // default keys, so no new slot is null; with an equal count neither branch runs and
            // only the count is stored.
            if (iNumberOfProgKeys > j)
            {
                Array.Resize(ref m_ProgKeySettings, iNumberOfProgKeys);
                for (i = j; i < iNumberOfProgKeys; i = i + 1)
                    m_ProgKeySettings[i] = new CProgKeySetting();
            }
            r = iNumberOfProgKeys;
            m_iNumberOfProgKeys = r;
        }
        return r;
    }

    // Properties
    public string PhoneType
    {
        set { m_sPhoneType = value; }
        get { return m_sPhoneType; }
    }    

    public int NumberOfProgKeys
    {
        set { m_iNumberOfProgKeys = value; }
        get { return m_iNumberOfProgKeys; }
    }

    public int RingingToneInternal
    {
        set { m_iRingingToneInternal = value; }
        get { return m_iRingingToneInternal; }
    }

    public int VolumeOfRingingToneInternal
    {
        set { m_iVolumeOfRingingToneInternal = value; }
        get { return m_iVolumeOfRingingToneInternal; }
    }

    public int RingingToneExternal
    { 
        set { m_iRingingToneExternal = value; }
        get { return m_iRingingToneExternal; }
    }

    public int VolumeOfRingingToneExternal
    {
        set { m_iVolumeOfRingingToneExternal = value; }
        get { return m_iVolumeOfRingingToneExternal; }
    }

    public int VolumeOfHandsfreeSpeaker
    {
        set { m_iVolumeOfHandsfreeSpeaker = value; }
        get { return m_iVolumeOfHandsfreeSpeaker; }
    }

    public int VolumeOfHandsetSpeaker
    {
        set { m_iVolumeOfHandsetSpeaker = value; }
        get { return m_iVolumeOfHandsetSpeaker; }
    }

    public int VolumeOfHeadsetSpeaker
    {
        set { m_iVolumeOfHeadsetSpeaker = value; }
        get { return m_iVolumeOfHeadsetSpeaker; }
    }

    public int VolumeOfHandsfreeMicrophone
    {
        set { m_iVolumeOfHandsfreeMicrophone = value; }
        get { return m_iVolumeOfHandsfreeMicrophone; }
    }

    public uint SelfLabelingFlags
    {
        set { m_dwSelfLabelingFlags = value; }
        get { return m_dwSelfLabelingFlags; }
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
