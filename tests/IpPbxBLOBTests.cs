/*
 * Tests UserSettings and its setting classes with xUnit: the trip to the byte form and back, the
 * refusal of short or negative-count data, the fill-in for an unset timestamp, the resizing of a
 * phone's prog keys, and the copy constructors. The first two tests share the FullSettings
 * builder, so the byte form covers every list. Each test builds its own objects, so none depends
 * on another test's state or on the order in which they run.
 */
using System;
using System.IO;
using IpPbxBLOB;
using Xunit;

public class IpPbxBLOBTests
{
    /// <summary>A settings record with at least one entry in every list and a value in each kind of field.</summary>
    private static UserSettings FullSettings()
    {
        // Each list gets at least one entry and the string fields get non-empty values, because an
        // empty string or an empty list encodes only as a zero count and would prove little.
        UserSettings us = new UserSettings();
        CLineKeySetting line = new CLineKeySetting { ExtensionOutGoing = "41", ExtensionInComing = "42", Title = "Line 1", ExtOutByAdmin = 1, HideDialNumber = 1, WrapUpTimeout = 30, DefaultLine = 1 };
        us.m_LineKeySettings = new[] { line, new CLineKeySetting { Title = "Line 2" } };
        CNameKeySetting nameKey = new CNameKeySetting { DialNumber = "100", Title = "Reception", UserBitmap = "r.bmp", DirectCall = 1 };
        // The hotkey is set through the name key's own hotkey object; Key 65 is checked after
        // decoding.
        nameKey.m_pHotKeyStruct.Ctrl = 1;
        nameKey.m_pHotKeyStruct.Key = 65;
        us.m_NameKeySettings = new[] { nameKey, new CNameKeySetting { DialNumber = "200", Title = "Support" } };
        us.m_RedirectionHistoryArray = new[] { new CHistoryEntry { DialNumber = "555" } };
        us.m_UrlKeySettings = new[] { new CUrlSetting { CommandLine = "browser", CurrentDirectory = "/tmp", Title = "Web", UserBitmap = "w.bmp" } };
        us.m_HotkeySettings = new[] { new HotKeyStruct { Alt = 1, Key = 112, ScanCode = 59, Command = 4 } };
        // 3000000000 does not fit in an int, so this checks that the field keeps a value above
        // int.MaxValue through the encoding; m_CtiMasterLastIP below is used the same way.
        CPhoneSettings phone = new CPhoneSettings { PhoneType = "Desk", RingingToneExternal = 2, VolumeOfHandsfreeMicrophone = 6, SelfLabelingFlags = 3000000000 };
        // The prog keys must be created before index 1 can be set; SetProgKeyNumber(2) makes
        // entries 0 and 1.
        phone.SetProgKeyNumber(2);
        phone.m_ProgKeySettings[1].ItspKeyCode = 7;
        phone.m_ProgKeySettings[1].Mapping = 9;
        us.m_PhoneSettings = new[] { phone };
        us.m_SpecialRelation = new[] { new CSpecialRelation { PartnerUserId = 12, RelationType = 3 } };
        us.m_RingingSoundArray = new[] { new CRingingSoundSetting { Name = "Boss", Number = "10", FileName = "boss.wav", RingingInterval = 5, SWWaveEndpoingRingingLevel = 80 } };
        us.m_bDefaultForwardImmediately = 1;
        us.m_sDefaultForwardImmediatelyDialNumber = "0301234567";
        us.m_iForwardDelayedTimeout = 20;
        us.m_szSkinName = "Blue";
        us.m_szRingingSoundExternal = "ext.wav";
        us.m_bSignalGroupNotificationCall = 1;
        us.m_bUserVideoAllowed = 1;
        us.m_CtiMasterLastIP = 3000000000;
        // Both timestamps are set, so decoding keeps them instead of filling in the current time;
        // the third test checks the unset case.
        us.m_LatestCallerTimeStamp = new DateTime(2015, 3, 7, 10, 20, 30);
        us.m_LatestCallbackRequestTimeStamp = new DateTime(2016, 4, 8, 11, 21, 31);
        return us;
    }

    [Fact]
    public void GetBLOB_and_SetBLOB_round_trip_every_list_and_field()
    {
        UserSettings original = FullSettings();
        byte[] blob = original.GetBLOB();

        UserSettings us = new UserSettings();
        us.SetBLOB(blob);

        // The size must equal the length of the bytes decoded, and encoding again must give the
        // same bytes, so decoding drops nothing that encoding wrote.
        Assert.Equal(blob.Length, us.GetSizeOfBLOB());
        Assert.Equal(blob, us.GetBLOB());
        Assert.Equal(new[] { "Line 1", "Line 2" }, Array.ConvertAll(us.m_LineKeySettings, l => l.Title));
        Assert.Equal("42", us.m_LineKeySettings[0].ExtensionInComing);
        Assert.Equal(1, us.m_LineKeySettings[0].DefaultLine);
        Assert.Equal(new[] { "100", "200" }, Array.ConvertAll(us.m_NameKeySettings, n => n.DialNumber));
        Assert.Equal("r.bmp", us.m_NameKeySettings[0].UserBitmap);
        Assert.Equal(65, us.m_NameKeySettings[0].m_pHotKeyStruct.Key);
        // Dirty is checked only after decoding, so SetBLOB must leave a decoded hotkey marked
        // dirty.
        Assert.True(us.m_NameKeySettings[0].m_pHotKeyStruct.Dirty);
        Assert.Equal("555", us.m_RedirectionHistoryArray[0].DialNumber);
        Assert.Equal("/tmp", us.m_UrlKeySettings[0].CurrentDirectory);
        Assert.Equal(59, us.m_HotkeySettings[0].ScanCode);
        Assert.Equal(3000000000, us.m_PhoneSettings[0].SelfLabelingFlags);
        Assert.Equal(9, us.m_PhoneSettings[0].m_ProgKeySettings[1].Mapping);
        Assert.Equal(12u, us.m_SpecialRelation[0].PartnerUserId);
        Assert.Equal("boss.wav", us.m_RingingSoundArray[0].FileName);
        Assert.Equal("0301234567", us.m_sDefaultForwardImmediatelyDialNumber);
        Assert.Equal("Blue", us.m_szSkinName);
        Assert.Equal(1, us.m_bSignalGroupNotificationCall);
        Assert.Equal(3000000000, us.m_CtiMasterLastIP);
        Assert.Equal(new DateTime(2016, 4, 8, 11, 21, 31), us.m_LatestCallbackRequestTimeStamp);

        // A copy encodes the same bytes.
        Assert.Equal(blob, new UserSettings(original).GetBLOB());

        // IDisposable allows a second Dispose; it must not release the record again.
        original.Dispose();
        original.Dispose();
    }

    [Fact]
    public void SetBLOB_refuses_data_that_end_early_or_give_a_negative_count()
    {
        byte[] blob = FullSettings().GetBLOB();

        // Three bytes cannot hold the first 4-byte int, so the read fails at once as data that end
        // early.
        Assert.Throws<InvalidDataException>(() => new UserSettings().SetBLOB(new byte[] { 1, 2, 3 }));
        byte[] truncated = new byte[blob.Length - 1];
        Array.Copy(blob, truncated, truncated.Length);
        // Dropping the last byte leaves 3 bytes for the record's final int, which is refused in
        // the same way.
        Assert.Throws<InvalidDataException>(() => new UserSettings().SetBLOB(truncated));
        // The line key list's count follows the six leading ints.
        byte[] negative = (byte[])blob.Clone();
        // -1 is read as a count with a unit of 4 bytes and fails the negative check before any
        // entries are allocated.
        BitConverter.GetBytes(-1).CopyTo(negative, 24);
        Assert.Throws<InvalidDataException>(() => new UserSettings().SetBLOB(negative));
    }

    [Fact]
    public void LoadSettings_takes_now_for_an_unset_timestamp_and_keeps_a_set_one()
    {
        UserSettings original = new UserSettings();
        original.m_LatestCallerTimeStamp = new DateTime(2015, 3, 7, 10, 20, 30);
        // Taken before SetBLOB, so the time filled in during decoding must fall between this value
        // and DateTime.Now.
        DateTime before = DateTime.Now;

        UserSettings us = new UserSettings();
        us.SetBLOB(original.GetBLOB());

        Assert.Equal(new DateTime(2015, 3, 7, 10, 20, 30), us.m_LatestCallerTimeStamp);
        // The callback timestamp was never set on the original, so its value comes from the
        // fill-in.
        Assert.InRange(us.m_LatestCallbackRequestTimeStamp, before, DateTime.Now);
    }

    [Fact]
    public void SetProgKeyNumber_keeps_existing_keys_when_growing_and_drops_the_tail_when_shrinking()
    {
        CPhoneSettings phone = new CPhoneSettings();
        // SetProgKeyNumber returns the count it was given.
        Assert.Equal(3, phone.SetProgKeyNumber(3));
        CProgKeySetting first = phone.m_ProgKeySettings[0];

        Assert.Equal(5, phone.SetProgKeyNumber(5));
        // Growing keeps the very same object at index 0, not a copy.
        Assert.Same(first, phone.m_ProgKeySettings[0]);
        Assert.NotNull(phone.m_ProgKeySettings[4]);

        // Shrinking to 1 drops entries 1 to 4 and still keeps the first object.
        Assert.Equal(1, phone.SetProgKeyNumber(1));
        Assert.Single(phone.m_ProgKeySettings);
        Assert.Same(first, phone.m_ProgKeySettings[0]);
        Assert.Equal(1, phone.NumberOfProgKeys);

        // -1 is returned as given, but the array is left as it was.
        Assert.Equal(-1, phone.SetProgKeyNumber(-1));
        Assert.Single(phone.m_ProgKeySettings);
    }

    [Fact]
    public void Setting_copies_take_the_source_values_and_refuse_self_assignment()
    {
        CNameKeySetting nameKey = new CNameKeySetting { DialNumber = "100", Title = "Reception", Ctrl = true };
        CNameKeySetting nameCopy = new CNameKeySetting(nameKey);
        Assert.Equal("100", nameCopy.DialNumber);
        Assert.True(nameCopy.Ctrl);
        // The copy shares the source's hotkey object, so a hotkey change made through either name
        // key shows in both.
        Assert.Same(nameKey.m_pHotKeyStruct, nameCopy.m_pHotKeyStruct);
        // Assigning a setting to itself returns false.
        Assert.False(nameKey.op_Assign(nameKey));

        CLineKeySetting lineKey = new CLineKeySetting { Title = "Line 1", DefaultLine = 1 };
        CLineKeySetting lineCopy = new CLineKeySetting(lineKey);
        Assert.Equal("Line 1", lineCopy.Title);
        Assert.Equal(1, lineCopy.DefaultLine);

        CPhoneSettings phone = new CPhoneSettings { PhoneType = "Desk" };
        phone.SetProgKeyNumber(2);
        CPhoneSettings phoneCopy = new CPhoneSettings(phone);
        Assert.Equal("Desk", phoneCopy.PhoneType);
        phoneCopy.m_ProgKeySettings[1].Mapping = 9;
        // Changing the copy's prog key leaves the source's at 0, so the copy holds its own prog
        // key objects.
        Assert.Equal(0, phone.m_ProgKeySettings[1].Mapping);

        HotKeyStruct hotKey = new HotKeyStruct { Key = 65, Dirty = true };
        HotKeyStruct hotKeyCopy = new HotKeyStruct(hotKey);
        Assert.Equal(65, hotKeyCopy.Key);
        // The copy takes Key but not Dirty, so a copied hotkey starts clean.
        Assert.False(hotKeyCopy.Dirty);

        Assert.Equal("555", new CHistoryEntry(new CHistoryEntry { DialNumber = "555" }).DialNumber);
        Assert.Equal(9, new CProgKeySetting(new CProgKeySetting { Mapping = 9 }).Mapping);
        Assert.Equal("boss.wav", new CRingingSoundSetting(new CRingingSoundSetting { FileName = "boss.wav" }).FileName);
        Assert.Equal(3u, new CSpecialRelation(new CSpecialRelation { RelationType = 3 }).RelationType);
    }
}
