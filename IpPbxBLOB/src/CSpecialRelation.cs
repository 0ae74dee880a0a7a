/*
 * Pairs a uint partner user id with a uint relation type, both 0 by default, and copies both
 * through the copy constructor or op_Assign, which returns false only when asked to copy from
 * itself.
 */
using System;

public class CSpecialRelation : IDisposable
{
    // Fields
    private uint m_dwPartnerUserId;
    private uint m_RelationType;

    // Methods (Instance)
    public CSpecialRelation(CSpecialRelation objSpecialRelation)
    {
        // A null argument throws NullReferenceException, since op_Assign reads its properties.
        this.op_Assign(objSpecialRelation);
    }

    public CSpecialRelation() : base()
    {
        PartnerUserId = 0;
        RelationType = 0;
    }

    private void CleanUp()
    {
    }

    public bool op_Assign(CSpecialRelation objother)
    {
        bool b;

        if (this != objother)
        {
            PartnerUserId = objother.PartnerUserId;
            RelationType = objother.RelationType;
            b = true;
        }
        else
        {
            b = false;
        }
        return b;
    }

    // Properties
    public uint PartnerUserId
    {
        set { m_dwPartnerUserId = value; }
        get { return m_dwPartnerUserId; }
    }

    public uint RelationType
    {
        set { m_RelationType = value; }
        get { return m_RelationType; }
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
