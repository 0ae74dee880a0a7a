/*
 * Uses UserSettings from managed objects alone. The setting arrays are assigned whole before
 * GetBLOB, and a second instance gets its arrays back from SetBLOB, so the two instances share
 * nothing but the byte array.
 */
using System;
using IpPbxBLOB;

namespace IpPbxBLOBExample
{
    /// <summary>
    /// Encodes a user's settings with two speed dials (name keys) and a line key, decodes the bytes
    /// into new settings and prints what came back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            UserSettings settings = new UserSettings();
            CNameKeySetting reception = new CNameKeySetting();
            reception.Title = "Reception";
            reception.DialNumber = "100";
            CNameKeySetting support = new CNameKeySetting();
            support.Title = "Support";
            support.DialNumber = "200";
            // The decoded list keeps this order, so Reception prints before Support.
            settings.m_NameKeySettings = new CNameKeySetting[] { reception, support };
            CLineKeySetting line = new CLineKeySetting();
            line.Title = "Line 1";
            line.ExtensionOutGoing = "41";
            settings.m_LineKeySettings = new CLineKeySetting[] { line };

            // The lists are only read here, so they must be fully filled before this call.
            byte[] blob = settings.GetBLOB();

            UserSettings decoded = new UserSettings();
            decoded.SetBLOB(blob);
            foreach (CNameKeySetting nameKey in decoded.m_NameKeySettings)
            {
                Console.WriteLine("Speed dial: {0} -> {1}", nameKey.Title, nameKey.DialNumber);
            }
            foreach (CLineKeySetting lineKey in decoded.m_LineKeySettings)
            {
                Console.WriteLine("Line key: {0} ({1})", lineKey.Title, lineKey.ExtensionOutGoing);
            }
            // The size is taken from the decoded instance, so it measures the encoding of what
            // SetBLOB read back, which is expected to match blob.Length.
            Console.WriteLine("Size of BLOB: {0} bytes", decoded.GetSizeOfBLOB());
        }
    }
}
