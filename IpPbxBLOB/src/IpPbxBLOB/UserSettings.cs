/*
 * Keeps a user's configuration record in unmanaged memory and mirrors it as public managed fields,
 * converting in both directions. SetBLOB fills the record from bytes, and LoadSettings then
 * decodes it at fixed byte offsets. Variable-length lists are reached through NativeBlob
 * accessors, and strings through GetString. GetBLOB and GetSizeOfBLOB first run SaveSettings,
 * which writes the managed fields back to the same offsets, resizing each native list to its
 * managed array's length and storing strings through AssignString. The private Set...Number
 * helpers rebuild a managed array with freshly constructed entries before a list is decoded into
 * it. The record belongs to the instance and is released through Dispose.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IpPbxBLOB
{
    /// <summary>
    /// Each instance owns one native record. The public fields are the working copy that callers
    /// read and edit between SetBLOB and GetBLOB. The public list counts are set again from the
    /// array lengths on every save, so the arrays decide how many entries reach the record.
    /// </summary>
    public class UserSettings : IDisposable
    {
        /// <summary>
        /// Count of redirection history entries, set by SetRedirectionHistoryNumber and op_Assign.
        /// SaveSettings writes the record's count from the array length and leaves this field as it
        /// is.
        /// </summary>
        private int m_iNumberOfRedirectionKeys;
        /// <summary>
        /// Count of special relation entries, set by SetSpecialRelationNumber and op_Assign. Saving
        /// takes the count from m_SpecialRelation.Length instead.
        /// </summary>
        private int m_iNumberOfSpecialRelationEntries;
        /// <summary>
        /// Count of ringing sound entries, set by SetRingingSoundSettingsNumber from the list's own
        /// count during a load, and copied by op_Assign.
        /// </summary>
        private int m_iNumberOfRingingSoundSettingEntries;
        /// <summary>
        /// Pointer to the native record that every offset in LoadSettings and SaveSettings is
        /// relative to. ReleaseBlob sets it to null, so no load, save or GetBLOB may run after
        /// Dispose, because each of them dereferences it.
        /// </summary>
        protected unsafe SClPrivateUserAttributes* m_Blob;
        
        /// <summary>
        /// Mirrors m_LineKeySettings.Length after a load or a save. SaveSettings overwrites it from
        /// the array length, so changing only this number has no effect on the record.
        /// </summary>
        public int m_iNumberOfLineKeys;
        /// <summary>
        /// Filled by SetLineKeyNumber during a load. When the array is built by hand, every slot
        /// must be non-null, because SaveSettings reads each entry's members without a null check.
        /// </summary>
        public CLineKeySetting[] m_LineKeySettings;
        /// <summary>
        /// Like the line key count, this is overwritten from m_NameKeySettings.Length when the
        /// record is saved.
        /// </summary>
        public int m_iNumberOfNameKeys;
        /// <summary>
        /// Each entry carries its own hotkey values in m_pHotKeyStruct, which are stored inside the
        /// name key element rather than in the separate hotkey list.
        /// </summary>
        public CNameKeySetting[] m_NameKeySettings;
        /// <summary>
        /// Flags such as this one are kept as int and copied to and from the record unchanged, so
        /// any nonzero value survives a load and save round trip as it is.
        /// </summary>
        public int m_bPhoneControl;
        public int m_bDefaultForwardImmediately;
        public string m_sDefaultForwardImmediatelyDialNumber;
        public int m_bDefaultForwardImmediatelyToVoicemail;
        public int m_bTemporaryForwardImmediately;
        public string m_sTemporaryForwardImmediatelyDialNumber;
        public int m_bTemporaryForwardImmediatelyToVoicemail;
        public int m_bForwardDelayed;
        public int m_iForwardDelayedTimeout;
        public string m_sForwardDelayedDialnumber;
        public int m_bForwardDelayedToVoicemail;
        public int m_bForwardOnBusy;
        public string m_sForwardOnBusyDialnumber;
        public int m_bForwardOnBusyToVoicemail;
        /// <summary>
        /// Only each entry's DialNumber is stored in and read from the record.
        /// </summary>
        public CHistoryEntry[] m_RedirectionHistoryArray;
        public int m_bRecordingEnabled;
        public int m_bRecordAllCalls;
        public int m_bStoreCallbackToSeparateFile;
        public string m_szRecordedCallsFolder;
        public int m_bAppSharingAllowed;
        public int m_bAppSharingEnabled;
        public int m_bUseVanityNumbers;
        public int m_bEditSkinModeAllowed;
        public int m_bSkinChangeAllowed;
        public int m_bMaximizeOnSecondCall;
        public int m_bDontShowEnterEditDlg;
        public int m_bMinimizeToTrayIcon;
        public int m_bCallNotificationInTray;
        public int m_bCallNotificationInTrayN;
        public int m_bMinimizeWhenInactive;
        public int m_bAlwaysOnTop;
        public int m_bPopUpOnIncomingCall;
        public int m_bPopUpWhenActive;
        public int m_bAcceptCallsWithReturn;
        public int m_bEnableNumLock;
        public int m_bTransferViaHookOn;
        public string m_szSkinName;
        public int m_iDefaultCheckVoicemail;
        public string m_szRingingSoundInternal;
        public string m_szRingingSoundExternal;
        public int m_iRingingInternalInterval;
        public int m_iRingingExternalInterval;
        public int m_iRingingInternalLevel;
        public int m_iRingingExternalLevel;
        public int m_bSignalGroupNotificationCall;
        public int m_bEnableKnockingSound;
        public int m_iCtiRingingMode;
        public int m_bUsePhoneHeadset;
        public int m_bEnableCallRoutingManager;
        public int m_bEnableGraphicalScriptEditor;
        public int m_bEnableMobileExtensionUse;
        public int m_bEnableLocalSettings;
        public int m_bEnableSoundWizard;
        public int m_bEnableUserProfile;
        public int m_bEnableForwardings;
        public int m_bEnableEditGlobalPhonebook;
        public int m_bUserDefinedEncryptionAllowed;
        public int m_bUserVideoAllowed;
        public int m_bUseIMClientAllowed;
        public int m_bUploadOwnUserPictureAllowed;
        public int m_bChangeOwnUserPictureAllowed;
        /// <summary>
        /// Read as an int and cast, so the 32-bit pattern is kept. In the default unchecked
        /// context, a stored -1 becomes 4294967295, and the cast back to int on save restores -1.
        /// </summary>
        public uint m_CtiMasterLastIP;
        public uint m_CtiSlaveLastIP;
        public int m_iNumberOfUrlKeys;
        public CUrlSetting[] m_UrlKeySettings;
        public int m_iNumberOfHotkeys;
        public HotKeyStruct[] m_HotkeySettings;
        /// <summary>
        /// Overwritten from m_PhoneSettings.Length on save. That length includes null slots, which
        /// SaveSettings skips.
        /// </summary>
        public int m_iNumberOfPhoneSettings;
        /// <summary>
        /// Slots may be null. SaveSettings checks for that, while LoadSettings always fills every
        /// slot with a new entry.
        /// </summary>
        public CPhoneSettings[] m_PhoneSettings;
        public CSpecialRelation[] m_SpecialRelation;
        /// <summary>
        /// Its length alone sets the size of the native ringing sound list on save. No separate
        /// count integer is written for it.
        /// </summary>
        public CRingingSoundSetting[] m_RingingSoundArray;
        public int m_bAlwaysAutoredial;
        public int m_iAutoredialTimeout;
        /// <summary>
        /// Only year through second are kept in the record. When no usable stored value is present,
        /// a load sets the current local time.
        /// </summary>
        public DateTime m_LatestCallerTimeStamp;
        public DateTime m_LatestCallbackRequestTimeStamp;
        public int m_iCallerListState;
        
        /// <summary>
        /// Allocates a fresh record. Every array starts empty and every string as "".
        /// </summary>
        public unsafe UserSettings()
        {
            // The record is created first, so that SetBLOB, GetBLOB and Dispose always have a
            // target. This instance owns it until ReleaseBlob.
            this.m_Blob = NativeBlob.NewAttributes();
            // Empty arrays rather than null let SaveSettings read each Length without a null
            // check. A save straight after construction writes empty lists.
            this.m_LineKeySettings = new CLineKeySetting[0];
            this.m_NameKeySettings = new CNameKeySetting[0];
            this.m_RedirectionHistoryArray = new CHistoryEntry[0];
            this.m_UrlKeySettings = new CUrlSetting[0];
            this.m_HotkeySettings = new HotKeyStruct[0];
            this.m_PhoneSettings = new CPhoneSettings[0];
            this.m_SpecialRelation = new CSpecialRelation[0];
            this.m_RingingSoundArray = new CRingingSoundSetting[0];
            // Strings start empty, so a save straight after construction marshals empty strings
            // rather than null ones.
            this.m_sDefaultForwardImmediatelyDialNumber = "";
            this.m_sTemporaryForwardImmediatelyDialNumber = "";
            this.m_sForwardDelayedDialnumber = "";
            this.m_sForwardOnBusyDialnumber = "";
            this.m_szRecordedCallsFolder = "";
            this.m_szSkinName = "";
            this.m_szRingingSoundInternal = "";
            this.m_szRingingSoundExternal = "";
        }

        /// <summary>
        /// Copy constructor that allocates its own record and delegates to op_Assign. Passing this
        /// object itself copies nothing.
        /// </summary>
        public unsafe UserSettings(UserSettings objother)
        {
            // A separate record is allocated even though op_Assign copies only managed fields.
            // This object's native contents are produced from those fields on its next
            // SaveSettings.
            this.m_Blob = NativeBlob.NewAttributes();
            if (this != objother)
            {
                this.op_Assign(objother);
            }
        }
        
        /// <summary>
        /// Copies objother's managed state field by field and always returns true. m_Blob is not
        /// touched, so the native record changes only on the next save. objother and each of its
        /// arrays must be non-null, because their Length is read first. Strings are immutable and
        /// timestamps are values, so sharing them is harmless.
        /// </summary>
        [SpecialName]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Assign(UserSettings objother)
        {
            this.m_HotkeySettings = new HotKeyStruct[objother.m_HotkeySettings.Length];
            // The array reference taken from objother is the one kept. Afterwards both objects
            // hold the same array and the same entry objects, and an edit to an entry through one
            // object is seen through the other; the same holds for each array below.
            this.m_HotkeySettings = objother.m_HotkeySettings;
            this.m_LineKeySettings = new CLineKeySetting[objother.m_LineKeySettings.Length];
            this.m_LineKeySettings = objother.m_LineKeySettings;
            this.m_NameKeySettings = new CNameKeySetting[objother.m_NameKeySettings.Length];
            this.m_NameKeySettings = objother.m_NameKeySettings;
            this.m_PhoneSettings = new CPhoneSettings[objother.m_PhoneSettings.Length];
            this.m_PhoneSettings = objother.m_PhoneSettings;
            this.m_UrlKeySettings = new CUrlSetting[objother.m_UrlKeySettings.Length];
            this.m_UrlKeySettings = objother.m_UrlKeySettings;
            this.m_RedirectionHistoryArray = new CHistoryEntry[objother.m_RedirectionHistoryArray.Length];
            this.m_RedirectionHistoryArray = objother.m_RedirectionHistoryArray;
            this.m_SpecialRelation = new CSpecialRelation[objother.m_SpecialRelation.Length];
            this.m_SpecialRelation = objother.m_SpecialRelation;
            this.m_RingingSoundArray = new CRingingSoundSetting[objother.m_RingingSoundArray.Length];
            this.m_RingingSoundArray = objother.m_RingingSoundArray;
            // Counts are copied as stored, not recomputed from the array lengths. They agree only
            // if objother's counts matched its arrays.
            this.m_iNumberOfLineKeys = objother.m_iNumberOfLineKeys;
            this.m_iNumberOfNameKeys = objother.m_iNumberOfNameKeys;
            this.m_iNumberOfUrlKeys = objother.m_iNumberOfUrlKeys;
            this.m_iNumberOfHotkeys = objother.m_iNumberOfHotkeys;
            this.m_iNumberOfPhoneSettings = objother.m_iNumberOfPhoneSettings;
            this.m_bPhoneControl = objother.m_bPhoneControl;
            this.m_bDefaultForwardImmediately = objother.m_bDefaultForwardImmediately;
            this.m_bDefaultForwardImmediatelyToVoicemail = objother.m_bDefaultForwardImmediatelyToVoicemail;
            this.m_bTemporaryForwardImmediately = objother.m_bTemporaryForwardImmediately;
            this.m_bTemporaryForwardImmediatelyToVoicemail = objother.m_bTemporaryForwardImmediatelyToVoicemail;
            this.m_bForwardDelayed = objother.m_bForwardDelayed;
            this.m_iForwardDelayedTimeout = objother.m_iForwardDelayedTimeout;
            this.m_bForwardDelayedToVoicemail = objother.m_bForwardDelayedToVoicemail;
            this.m_bForwardOnBusy = objother.m_bForwardOnBusy;
            this.m_bForwardOnBusyToVoicemail = objother.m_bForwardOnBusyToVoicemail;
            this.m_bRecordingEnabled = objother.m_bRecordingEnabled;
            this.m_bRecordAllCalls = objother.m_bRecordAllCalls;
            this.m_bStoreCallbackToSeparateFile = objother.m_bStoreCallbackToSeparateFile;
            this.m_bAppSharingAllowed = objother.m_bAppSharingAllowed;
            this.m_bAppSharingEnabled = objother.m_bAppSharingEnabled;
            this.m_bUseVanityNumbers = objother.m_bUseVanityNumbers;
            this.m_bEditSkinModeAllowed = objother.m_bEditSkinModeAllowed;
            this.m_bSkinChangeAllowed = objother.m_bSkinChangeAllowed;
            this.m_bMaximizeOnSecondCall = objother.m_bMaximizeOnSecondCall;
            this.m_bDontShowEnterEditDlg = objother.m_bDontShowEnterEditDlg;
            this.m_bMinimizeToTrayIcon = objother.m_bMinimizeToTrayIcon;
            this.m_bCallNotificationInTray = objother.m_bCallNotificationInTray;
            this.m_bMinimizeWhenInactive = objother.m_bMinimizeWhenInactive;
            this.m_bAlwaysOnTop = objother.m_bAlwaysOnTop;
            this.m_bPopUpOnIncomingCall = objother.m_bPopUpOnIncomingCall;
            this.m_bPopUpWhenActive = objother.m_bPopUpWhenActive;
            this.m_bAcceptCallsWithReturn = objother.m_bAcceptCallsWithReturn;
            this.m_bEnableNumLock = objother.m_bEnableNumLock;
            this.m_bTransferViaHookOn = objother.m_bTransferViaHookOn;
            this.m_iDefaultCheckVoicemail = objother.m_iDefaultCheckVoicemail;
            this.m_iRingingInternalInterval = objother.m_iRingingInternalInterval;
            this.m_iRingingExternalInterval = objother.m_iRingingExternalInterval;
            this.m_iRingingInternalLevel = objother.m_iRingingInternalLevel;
            this.m_iRingingExternalLevel = objother.m_iRingingExternalLevel;
            this.m_bSignalGroupNotificationCall = objother.m_bSignalGroupNotificationCall;
            this.m_bEnableKnockingSound = objother.m_bEnableKnockingSound;
            this.m_iCtiRingingMode = objother.m_iCtiRingingMode;
            this.m_bUsePhoneHeadset = objother.m_bUsePhoneHeadset;
            this.m_bEnableCallRoutingManager = objother.m_bEnableCallRoutingManager;
            this.m_bEnableGraphicalScriptEditor = objother.m_bEnableGraphicalScriptEditor;
            this.m_bEnableMobileExtensionUse = objother.m_bEnableMobileExtensionUse;
            this.m_bEnableLocalSettings = objother.m_bEnableLocalSettings;
            this.m_bEnableSoundWizard = objother.m_bEnableSoundWizard;
            this.m_bEnableUserProfile = objother.m_bEnableUserProfile;
            this.m_bEnableForwardings = objother.m_bEnableForwardings;
            this.m_bUserDefinedEncryptionAllowed = objother.m_bUserDefinedEncryptionAllowed;
            this.m_bUserVideoAllowed = objother.m_bUserVideoAllowed;
            this.m_bUseIMClientAllowed = objother.m_bUseIMClientAllowed;
            this.m_bUploadOwnUserPictureAllowed = objother.m_bUploadOwnUserPictureAllowed;
            this.m_bChangeOwnUserPictureAllowed = objother.m_bChangeOwnUserPictureAllowed;
            this.m_CtiMasterLastIP = objother.m_CtiMasterLastIP;
            this.m_CtiSlaveLastIP = objother.m_CtiSlaveLastIP;
            this.m_bAlwaysAutoredial = objother.m_bAlwaysAutoredial;
            this.m_iAutoredialTimeout = objother.m_iAutoredialTimeout;
            this.m_bEnableEditGlobalPhonebook = objother.m_bEnableEditGlobalPhonebook;
            this.m_iCallerListState = objother.m_iCallerListState;
            // The private list counts are copied too, keeping them in line with the shared arrays
            // taken above.
            this.m_iNumberOfRedirectionKeys = objother.m_iNumberOfRedirectionKeys;
            this.m_iNumberOfSpecialRelationEntries = objother.m_iNumberOfSpecialRelationEntries;
            this.m_iNumberOfRingingSoundSettingEntries = objother.m_iNumberOfRingingSoundSettingEntries;
            this.m_sDefaultForwardImmediatelyDialNumber = objother.m_sDefaultForwardImmediatelyDialNumber;
            this.m_sTemporaryForwardImmediatelyDialNumber = objother.m_sTemporaryForwardImmediatelyDialNumber;
            this.m_sForwardDelayedDialnumber = objother.m_sForwardDelayedDialnumber;
            this.m_sForwardOnBusyDialnumber = objother.m_sForwardOnBusyDialnumber;
            this.m_szRecordedCallsFolder = objother.m_szRecordedCallsFolder;
            this.m_szSkinName = objother.m_szSkinName;
            this.m_szRingingSoundInternal = objother.m_szRingingSoundInternal;
            this.m_szRingingSoundExternal = objother.m_szRingingSoundExternal;
            this.m_LatestCallerTimeStamp = objother.m_LatestCallerTimeStamp;
            this.m_LatestCallbackRequestTimeStamp = objother.m_LatestCallbackRequestTimeStamp;
            return true;
        }
        
        /// <summary>
        /// Releases the native record and clears the pointer. A second call therefore finds null
        /// and does not call DeleteAttributes again.
        /// </summary>
        private unsafe void ReleaseBlob()
        {
            if (this.m_Blob != null)
            {
                // DeleteAttributes gets the record before its memory goes to free, because the
                // record cannot be read once free has run.
                NativeBlob.DeleteAttributes(this.m_Blob, 1u);
            }
            NativeBlob.free(this.m_Blob);
            this.m_Blob = null;
        }
        
        /// <summary>
        /// Turns a null-terminated UTF-16 string from the record into a managed string; new
        /// string(char*) copies characters up to the first zero char. A null pointer throws, which
        /// aborts LoadSettings partway, with the fields handled earlier already updated.
        /// </summary>
        private unsafe string Convertwchar_tToString(char* s)
        {
            if (s == null)
            {
                throw new Exception("You need to pass a non-null __wchar_t*");
            }
            return new string(s);
        }
        
        /// <summary>
        /// Replaces the line key array with LineKeyNumber newly constructed entries, dropping the
        /// old ones, and records the count. For 3 it builds three entries and returns 3; 0 gives an
        /// empty array and returns 0. A negative number leaves both array and count unchanged and
        /// returns -1.
        /// </summary>
        private int SetLineKeyNumber(int LineKeyNumber)
        {
            int count = -1;
            if (LineKeyNumber >= 0)
            {
                this.m_LineKeySettings = new CLineKeySetting[LineKeyNumber];
                for (int i = 0; i < LineKeyNumber; i++)
                {
                    this.m_LineKeySettings[i] = new CLineKeySetting();
                }
                count = LineKeyNumber;
                this.m_iNumberOfLineKeys = count;
            }
            return count;
        }
        
        /// <summary>
        /// Same pattern for URL keys: fresh entries and a matching m_iNumberOfUrlKeys for a
        /// non-negative count, and -1 with nothing changed otherwise.
        /// </summary>
        private int SetUrlKeyNumber(int UrlKeyNumber)
        {
            int count = -1;
            if (UrlKeyNumber >= 0)
            {
                this.m_UrlKeySettings = new CUrlSetting[UrlKeyNumber];
                for (int i = 0; i < UrlKeyNumber; i++)
                {
                    this.m_UrlKeySettings[i] = new CUrlSetting();
                }
                count = UrlKeyNumber;
                this.m_iNumberOfUrlKeys = count;
            }
            return count;
        }
        
        /// <summary>
        /// Rebuilds the hotkey array with new HotKeyStruct values, so LoadSettings compares each
        /// loaded hotkey against a fresh entry rather than the earlier one.
        /// </summary>
        private int SetHotkeyNumber(int HotkeyNumber)
        {
            int count = -1;
            if (HotkeyNumber >= 0)
            {
                this.m_HotkeySettings = new HotKeyStruct[HotkeyNumber];
                for (int i = 0; i < HotkeyNumber; i++)
                {
                    this.m_HotkeySettings[i] = new HotKeyStruct();
                }
                count = HotkeyNumber;
                this.m_iNumberOfHotkeys = count;
            }
            return count;
        }
        
        /// <summary>
        /// Rebuilds the name key array with fresh entries when the count is non-negative. The count
        /// assignment sits outside that check, so the stored and returned value is NameKeyNumber in
        /// every case.
        /// </summary>
        private int SetNameKeyNumber(int NameKeyNumber)
        {
            int count = -1;
            if (NameKeyNumber >= 0)
            {
                this.m_NameKeySettings = new CNameKeySetting[NameKeyNumber];
                for (int i = 0; i < NameKeyNumber; i++)
                {
                    this.m_NameKeySettings[i] = new CNameKeySetting();
                }
            }
            count = NameKeyNumber;
            this.m_iNumberOfNameKeys = count;
            return count;
        }
        
        /// <summary>
        /// Builds new CPhoneSettings entries. Their programmable key arrays are sized later, per
        /// entry, through SetProgKeyNumber in LoadSettings.
        /// </summary>
        private int SetPhoneSettingsNumber(int PhoneSettingsNumber)
        {
            int count = -1;
            if (PhoneSettingsNumber >= 0)
            {
                this.m_PhoneSettings = new CPhoneSettings[PhoneSettingsNumber];
                for (int i = 0; i < PhoneSettingsNumber; i++)
                {
                    this.m_PhoneSettings[i] = new CPhoneSettings();
                }
                count = PhoneSettingsNumber;
                this.m_iNumberOfPhoneSettings = count;
            }
            return count;
        }
        
        /// <summary>
        /// Rebuilds the history array and sets the private history count. A negative count returns
        /// -1 and keeps the old array.
        /// </summary>
        private int SetRedirectionHistoryNumber(int nRedirectionHistoryNumber)
        {
            int count = -1;
            if (nRedirectionHistoryNumber >= 0)
            {
                this.m_RedirectionHistoryArray = new CHistoryEntry[nRedirectionHistoryNumber];
                for (int i = 0; i < nRedirectionHistoryNumber; i++)
                {
                    this.m_RedirectionHistoryArray[i] = new CHistoryEntry();
                }
                count = nRedirectionHistoryNumber;
                this.m_iNumberOfRedirectionKeys = count;
            }
            return count;
        }
        
        /// <summary>
        /// Rebuilds the ringing sound array from the count supplied by the native list, and sets
        /// the private count on success.
        /// </summary>
        private int SetRingingSoundSettingsNumber(int nRingingSoundSettingsNumber)
        {
            int count = -1;
            if (nRingingSoundSettingsNumber >= 0)
            {
                this.m_RingingSoundArray = new CRingingSoundSetting[nRingingSoundSettingsNumber];
                for (int i = 0; i < nRingingSoundSettingsNumber; i++)
                {
                    this.m_RingingSoundArray[i] = new CRingingSoundSetting();
                }
                count = nRingingSoundSettingsNumber;
                this.m_iNumberOfRingingSoundSettingEntries = count;
            }
            return count;
        }
        
        /// <summary>
        /// Rebuilds the special relation array and sets the private count. Each new entry is then
        /// filled with a partner id and a relation type.
        /// </summary>
        private int SetSpecialRelationNumber(int nSpecialRelationNumber)
        {
            int count = -1;
            if (nSpecialRelationNumber >= 0)
            {
                this.m_SpecialRelation = new CSpecialRelation[nSpecialRelationNumber];
                for (int i = 0; i < nSpecialRelationNumber; i++)
                {
                    this.m_SpecialRelation[i] = new CSpecialRelation();
                }
                count = nSpecialRelationNumber;
                this.m_iNumberOfSpecialRelationEntries = count;
            }
            return count;
        }
        
        /// <summary>
        /// Decodes the native record into the managed fields and is called by SetBLOB after the
        /// bytes are loaded. Each list is handled the same way: read its count, rebuild the managed
        /// array with the matching Set...Number helper so that every index holds a fresh entry,
        /// then copy each native element. Scalars are 4-byte int reads at fixed offsets. Strings
        /// pass through GetString and Convertwchar_tToString.
        /// </summary>
        private unsafe void LoadSettings()
        {
            bool differ;
            bool relevantchange;
            CProgKeySetting progKey;
            string newbitmap;
            string newUserBitmap;
            // All offsets below are byte offsets into the record. Reads go through int pointers,
            // so each scalar is 4 bytes in the platform's byte order.
            byte* blob = (byte*)this.m_Blob;
            
            // The count at offset 20 sizes the array before the list at offset 24 is walked, so
            // the loop bound equals the array length.
            this.SetLineKeyNumber(*(int*)(blob + 20));
            LineKeyList* lineKeys = (LineKeyList*)(blob + 24);
            for (int i = 0; i < this.m_iNumberOfLineKeys; i++)
            {
                // Offsets inside the loop are relative to the i-th element returned by LineKeyAt,
                // not to the record.
                byte* lineKey = (byte*)NativeBlob.LineKeyAt(lineKeys, i);
                this.m_LineKeySettings[i].HideDialNumber = *(int*)(lineKey + 12);
                this.m_LineKeySettings[i].Title = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(lineKey + 16)));
                // The outgoing extension sits at the element's start and the incoming one 4 bytes
                // later; SaveSettings writes to the same places.
                this.m_LineKeySettings[i].ExtensionInComing = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(lineKey + 4)));
                this.m_LineKeySettings[i].ExtensionOutGoing = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)lineKey));
                this.m_LineKeySettings[i].EnableWrapUpTime = *(int*)(lineKey + 20);
                this.m_LineKeySettings[i].WrapUpTimeout = *(int*)(lineKey + 24);
                this.m_LineKeySettings[i].LineDisabled = *(int*)(lineKey + 28);
                this.m_LineKeySettings[i].DefaultLine = *(int*)(lineKey + 32);
                this.m_LineKeySettings[i].ExtOutByAdmin = *(int*)(lineKey + 8);
            }
            
            // Name keys follow the same pattern: count at 44, list at 48, array rebuilt before the
            // loop.
            this.SetNameKeyNumber(*(int*)(blob + 44));
            NameKeyList* nameKeys = (NameKeyList*)(blob + 48);
            for (int i = 0; i < this.m_iNumberOfNameKeys; i++)
            {
                byte* nameKey = (byte*)NativeBlob.NameKeyAt(nameKeys, i);
                this.m_NameKeySettings[i].DialNumber = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)nameKey));
                this.m_NameKeySettings[i].DeleteBeforeDial = *(int*)(nameKey + 4);
                this.m_NameKeySettings[i].DialImmediately = *(int*)(nameKey + 8);
                this.m_NameKeySettings[i].DirectCall = *(int*)(nameKey + 12);
                this.m_NameKeySettings[i].Title = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(nameKey + 16)));
                // The bitmap path, and with it the cleared validation flag, is replaced only when
                // it differs from the entry's current value. Because SetNameKeyNumber has just
                // created the entry, that value is the one a new CNameKeySetting starts with.
                newUserBitmap = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(nameKey + 20)));
                if (newUserBitmap != this.m_NameKeySettings[i].UserBitmap)
                {
                    this.m_NameKeySettings[i].UserBitmap = newUserBitmap;
                    this.m_NameKeySettings[i].UserBitmapPathValidated = false;
                }
                // differ becomes true if any of the six hotkey values in the record differs from
                // the entry's current one. Dirty is then set only in that case and is never
                // cleared here.
                differ = false;
                if (this.m_NameKeySettings[i].m_pHotKeyStruct.Alt != *(int*)(nameKey + 32))
                {
                    differ = true;
                }
                if (this.m_NameKeySettings[i].m_pHotKeyStruct.Ctrl != *(int*)(nameKey + 24))
                {
                    differ = true;
                }
                if (this.m_NameKeySettings[i].m_pHotKeyStruct.Shift != *(int*)(nameKey + 28))
                {
                    differ = true;
                }
                if (this.m_NameKeySettings[i].m_pHotKeyStruct.Command != *(int*)(nameKey + 44))
                {
                    differ = true;
                }
                if (this.m_NameKeySettings[i].m_pHotKeyStruct.ScanCode != *(int*)(nameKey + 40))
                {
                    differ = true;
                }
                if (this.m_NameKeySettings[i].m_pHotKeyStruct.Key != *(int*)(nameKey + 36))
                {
                    differ = true;
                }
                // The values are copied only after all six comparisons. Copying earlier would make
                // every comparison equal and leave differ false.
                this.m_NameKeySettings[i].m_pHotKeyStruct.Alt = *(int*)(nameKey + 32);
                this.m_NameKeySettings[i].m_pHotKeyStruct.Ctrl = *(int*)(nameKey + 24);
                this.m_NameKeySettings[i].m_pHotKeyStruct.Shift = *(int*)(nameKey + 28);
                this.m_NameKeySettings[i].m_pHotKeyStruct.Command = *(int*)(nameKey + 44);
                this.m_NameKeySettings[i].m_pHotKeyStruct.ScanCode = *(int*)(nameKey + 40);
                this.m_NameKeySettings[i].m_pHotKeyStruct.Key = *(int*)(nameKey + 36);
                if (differ)
                {
                    this.m_NameKeySettings[i].m_pHotKeyStruct.Dirty = true;
                }
            }
            
            // The forwarding settings sit in one run of offsets from 68 to 128, each dial number
            // string next to its flags.
            this.m_bPhoneControl = *(int*)(blob + 68);
            this.m_bDefaultForwardImmediately = *(int*)(blob + 72);
            this.m_sDefaultForwardImmediatelyDialNumber = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(blob + 76)));
            this.m_bDefaultForwardImmediatelyToVoicemail = *(int*)(blob + 80);
            this.m_bTemporaryForwardImmediately = *(int*)(blob + 84);
            this.m_sTemporaryForwardImmediatelyDialNumber = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(blob + 88)));
            this.m_bTemporaryForwardImmediatelyToVoicemail = *(int*)(blob + 92);
            this.m_bForwardDelayed = *(int*)(blob + 96);
            this.m_iForwardDelayedTimeout = *(int*)(blob + 100);
            this.m_sForwardDelayedDialnumber = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(blob + 104)));
            this.m_bForwardDelayedToVoicemail = *(int*)(blob + 108);
            this.m_bForwardOnBusy = *(int*)(blob + 112);
            this.m_sForwardOnBusyDialnumber = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(blob + 116)));
            this.m_bForwardOnBusyToVoicemail = *(int*)(blob + 120);
            this.m_bAlwaysAutoredial = *(int*)(blob + 124);
            this.m_iAutoredialTimeout = *(int*)(blob + 128);
            
            // The history count is read again as the loop bound instead of the private count. For
            // a non-negative count both equal the array length.
            this.SetRedirectionHistoryNumber(*(int*)(blob + 432));
            HistoryList* history = (HistoryList*)(blob + 436);
            for (int i = 0; i < *(int*)(blob + 432); i++)
            {
                // Each history element is itself a string handle, so the element pointer goes
                // straight to GetString.
                this.m_RedirectionHistoryArray[i].DialNumber = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)NativeBlob.HistoryEntryAt(history, i)));
            }
            
            this.m_bRecordAllCalls = *(int*)(blob + 136);
            // Recording flags are read in a different order from their offsets. The order does not
            // matter, because each read is independent.
            this.m_bRecordingEnabled = *(int*)(blob + 132);
            this.m_bStoreCallbackToSeparateFile = *(int*)(blob + 140);
            this.m_szRecordedCallsFolder = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(blob + 144)));
            this.m_bAppSharingAllowed = *(int*)(blob + 148);
            this.m_bAppSharingEnabled = *(int*)(blob + 152);
            this.m_bUseVanityNumbers = *(int*)(blob + 156);
            this.m_bEditSkinModeAllowed = *(int*)(blob + 172);
            this.m_bSkinChangeAllowed = *(int*)(blob + 176);
            this.m_bMaximizeOnSecondCall = *(int*)(blob + 184);
            this.m_bDontShowEnterEditDlg = *(int*)(blob + 188);
            this.m_bMinimizeToTrayIcon = *(int*)(blob + 192);
            this.m_bCallNotificationInTray = *(int*)(blob + 196);
            this.m_bMinimizeWhenInactive = *(int*)(blob + 204);
            this.m_bAlwaysOnTop = *(int*)(blob + 208);
            this.m_bPopUpOnIncomingCall = *(int*)(blob + 212);
            this.m_bPopUpWhenActive = *(int*)(blob + 216);
            this.m_bAcceptCallsWithReturn = *(int*)(blob + 220);
            this.m_bEnableNumLock = *(int*)(blob + 224);
            this.m_bTransferViaHookOn = *(int*)(blob + 228);
            this.m_iDefaultCheckVoicemail = *(int*)(blob + 236);
            this.m_szSkinName = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(blob + 232)));
            this.m_szRingingSoundInternal = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(blob + 240)));
            this.m_szRingingSoundExternal = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(blob + 244)));
            this.m_iRingingInternalInterval = *(int*)(blob + 248);
            this.m_iRingingExternalInterval = *(int*)(blob + 252);
            this.m_iRingingInternalLevel = *(int*)(blob + 256);
            this.m_iRingingExternalLevel = *(int*)(blob + 260);
            this.m_bSignalGroupNotificationCall = *(int*)(blob + 396);
            this.m_bEnableKnockingSound = *(int*)(blob + 264);
            this.m_iCtiRingingMode = *(int*)(blob + 268);
            this.m_bUsePhoneHeadset = *(int*)(blob + 272);
            this.m_bEnableCallRoutingManager = *(int*)(blob + 524);
            this.m_bEnableGraphicalScriptEditor = *(int*)(blob + 528);
            this.m_bEnableMobileExtensionUse = *(int*)(blob + 652);
            this.m_bEnableLocalSettings = *(int*)(blob + 532);
            this.m_bEnableSoundWizard = *(int*)(blob + 536);
            this.m_bEnableUserProfile = *(int*)(blob + 540);
            this.m_bEnableForwardings = *(int*)(blob + 544);
            this.m_bEnableEditGlobalPhonebook = *(int*)(blob + 548);
            this.m_bUserDefinedEncryptionAllowed = *(int*)(blob + 656);
            this.m_bUserVideoAllowed = *(int*)(blob + 660);
            this.m_bUseIMClientAllowed = *(int*)(blob + 160);
            this.m_bUploadOwnUserPictureAllowed = *(int*)(blob + 164);
            this.m_bChangeOwnUserPictureAllowed = *(int*)(blob + 168);
            // The same bit-preserving cast as for the slave address below. SaveSettings casts both
            // back to int.
            this.m_CtiMasterLastIP = (uint)*(int*)(blob + 496);
            this.m_CtiSlaveLastIP = (uint)*(int*)(blob + 500);
            
            // URL keys: count at 324, list at 328. Each element holds four strings, at 0, 4, 8 and
            // 12.
            this.SetUrlKeyNumber(*(int*)(blob + 324));
            UrlKeyList* urlKeys = (UrlKeyList*)(blob + 328);
            for (int i = 0; i < this.m_iNumberOfUrlKeys; i++)
            {
                byte* urlKey = (byte*)NativeBlob.UrlKeyAt(urlKeys, i);
                this.m_UrlKeySettings[i].CommandLine = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)urlKey));
                this.m_UrlKeySettings[i].CurrentDirectory = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(urlKey + 4)));
                this.m_UrlKeySettings[i].Title = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(urlKey + 8)));
                newbitmap = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(urlKey + 12)));
                if (newbitmap != this.m_UrlKeySettings[i].UserBitmap)
                {
                    this.m_UrlKeySettings[i].UserBitmap = newbitmap;
                    // URL entries keep their validation flag as an int, so the reset value is 0
                    // here, where name keys use false.
                    this.m_UrlKeySettings[i].UserBitmapPathValidated = 0;
                }
            }
            
            // Phone settings: count at 604, list at 608. Each element holds its own nested list of
            // programmable keys.
            this.SetPhoneSettingsNumber(*(int*)(blob + 604));
            PhoneSettingsList* phoneSettings = (PhoneSettingsList*)(blob + 608);
            for (int i = 0; i < this.m_iNumberOfPhoneSettings; i++)
            {
                byte* phoneSetting = (byte*)NativeBlob.PhoneSettingsAt(phoneSettings, i);
                this.m_PhoneSettings[i].PhoneType = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)phoneSetting));
                this.m_PhoneSettings[i].NumberOfProgKeys = *(int*)(phoneSetting + 4);
                // SetProgKeyNumber on the phone entry gets the same count that bounds the inner
                // loop, which then reads m_ProgKeySettings up to that count.
                this.m_PhoneSettings[i].SetProgKeyNumber(*(int*)(phoneSetting + 4));
                ProgKeyList* progKeys = (ProgKeyList*)(phoneSetting + 8);
                for (int j = 0; j < *(int*)(phoneSetting + 4); j++)
                {
                    progKey = this.m_PhoneSettings[i].m_ProgKeySettings[j];
                    // A null managed key or a null native element is skipped, leaving that managed
                    // key as SetProgKeyNumber produced it.
                    if (progKey != null && NativeBlob.ProgKeyAt(progKeys, j) != null)
                    {
                        progKey.ItspKeyCode = *(int*)NativeBlob.ProgKeyAt(progKeys, j);
                        progKey.SortOfKey = *(int*)((byte*)NativeBlob.ProgKeyAt(progKeys, j) + 4);
                        progKey.Mapping = *(int*)((byte*)NativeBlob.ProgKeyAt(progKeys, j) + 8);
                    }
                }
                this.m_PhoneSettings[i].RingingToneInternal = *(int*)(phoneSetting + 28);
                this.m_PhoneSettings[i].VolumeOfRingingToneInternal = *(int*)(phoneSetting + 32);
                this.m_PhoneSettings[i].RingingToneExternal = *(int*)(phoneSetting + 36);
                this.m_PhoneSettings[i].VolumeOfRingingToneExternal = *(int*)(phoneSetting + 40);
                this.m_PhoneSettings[i].VolumeOfHandsfreeSpeaker = *(int*)(phoneSetting + 44);
                this.m_PhoneSettings[i].VolumeOfHandsetSpeaker = *(int*)(phoneSetting + 48);
                this.m_PhoneSettings[i].VolumeOfHeadsetSpeaker = *(int*)(phoneSetting + 52);
                this.m_PhoneSettings[i].VolumeOfHandsfreeMicrophone = *(int*)(phoneSetting + 56);
                // Cast as for the IP fields, so the high bit of the flags survives the round trip.
                this.m_PhoneSettings[i].SelfLabelingFlags = (uint)*(int*)(phoneSetting + 84);
            }
            
            // Hotkeys: count at 408, list at 412. Each element holds six consecutive ints,
            // starting with Ctrl.
            this.SetHotkeyNumber(*(int*)(blob + 408));
            HotKeyList* hotKeys = (HotKeyList*)(blob + 412);
            for (int i = 0; i < this.m_iNumberOfHotkeys; i++)
            {
                byte* hotKey = (byte*)NativeBlob.HotKeyAt(hotKeys, i);
                // Same change detection as for name keys: the values are compared first, then
                // copied, and Dirty is only ever set, never cleared.
                relevantchange = false;
                if (this.m_HotkeySettings[i].Ctrl != *(int*)hotKey)
                {
                    relevantchange = true;
                }
                if (this.m_HotkeySettings[i].Shift != *(int*)(hotKey + 4))
                {
                    relevantchange = true;
                }
                if (this.m_HotkeySettings[i].Alt != *(int*)(hotKey + 8))
                {
                    relevantchange = true;
                }
                if (this.m_HotkeySettings[i].Key != *(int*)(hotKey + 12))
                {
                    relevantchange = true;
                }
                if (this.m_HotkeySettings[i].ScanCode != *(int*)(hotKey + 16))
                {
                    relevantchange = true;
                }
                if (this.m_HotkeySettings[i].Command != *(int*)(hotKey + 20))
                {
                    relevantchange = true;
                }
                this.m_HotkeySettings[i].Ctrl = *(int*)hotKey;
                this.m_HotkeySettings[i].Shift = *(int*)(hotKey + 4);
                this.m_HotkeySettings[i].Alt = *(int*)(hotKey + 8);
                this.m_HotkeySettings[i].Key = *(int*)(hotKey + 12);
                this.m_HotkeySettings[i].ScanCode = *(int*)(hotKey + 16);
                this.m_HotkeySettings[i].Command = *(int*)(hotKey + 20);
                if (relevantchange)
                {
                    this.m_HotkeySettings[i].Dirty = true;
                }
            }
            
            // Ringing sounds have no count field of their own in this code. RingingSoundCount on
            // the list supplies both the array size and the loop bound.
            RingingSoundList* ringingSounds = (RingingSoundList*)(blob + 456);
            this.SetRingingSoundSettingsNumber(NativeBlob.RingingSoundCount(ringingSounds));
            for (int i = 0; i < NativeBlob.RingingSoundCount(ringingSounds); i++)
            {
                byte* ringingSound = (byte*)NativeBlob.RingingSoundAt(ringingSounds, i);
                this.m_RingingSoundArray[i].Name = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)ringingSound));
                this.m_RingingSoundArray[i].Number = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(ringingSound + 4)));
                this.m_RingingSoundArray[i].FileName = this.Convertwchar_tToString(NativeBlob.GetString((SClWString*)(ringingSound + 8)));
                this.m_RingingSoundArray[i].RingingInterval = *(int*)(ringingSound + 12);
                this.m_RingingSoundArray[i].SWWaveEndpoingRingingLevel = (uint)*(int*)(ringingSound + 16);
            }
            
            // Special relations: count at 580, list at 584. The raw count is also the loop bound.
            this.SetSpecialRelationNumber(*(int*)(blob + 580));
            SpecialRelationList* specialRelations = (SpecialRelationList*)(blob + 584);
            for (int i = 0; i < *(int*)(blob + 580); i++)
            {
                byte* specialRelation = (byte*)NativeBlob.SpecialRelationAt(specialRelations, i);
                // Both ids are stored as ints and cast to uint without changing their bits.
                this.m_SpecialRelation[i].PartnerUserId = (uint)*(int*)specialRelation;
                this.m_SpecialRelation[i].RelationType = (uint)*(int*)(specialRelation + 4);
            }
            
            // The stored caller time is used only if the year is at least 2000 and month and day
            // are at least 1; with all-zero fields, for instance, the current local time is used.
            // There are no upper bounds, so a month of 13 or an hour of 24 reaches the DateTime
            // constructor and throws ArgumentOutOfRangeException.
            if (*(int*)(blob + 276) >= 2000 && *(int*)(blob + 280) >= 1 && *(int*)(blob + 284) >= 1)
            {
                this.m_LatestCallerTimeStamp = new DateTime(*(int*)(blob + 276), *(int*)(blob + 280), *(int*)(blob + 284), *(int*)(blob + 288), *(int*)(blob + 292), *(int*)(blob + 296));
            }
            else
            {
                this.m_LatestCallerTimeStamp = DateTime.Now;
            }
            // Same rule for the callback request time, read from the six ints at 300 to 320.
            if (*(int*)(blob + 300) >= 2000 && *(int*)(blob + 304) >= 1 && *(int*)(blob + 308) >= 1)
            {
                this.m_LatestCallbackRequestTimeStamp = new DateTime(*(int*)(blob + 300), *(int*)(blob + 304), *(int*)(blob + 308), *(int*)(blob + 312), *(int*)(blob + 316), *(int*)(blob + 320));
            }
            else
            {
                this.m_LatestCallbackRequestTimeStamp = DateTime.Now;
            }
        }
        
        /// <summary>
        /// Writes the managed fields back to the offsets LoadSettings reads. GetBLOB and
        /// GetSizeOfBLOB call it before serializing or measuring the record. For each list the
        /// array length decides: the record's count and the matching public count field are set
        /// from it, the native list is resized, then each element is written. Timestamps are
        /// written as six separate ints, so fractions of a second are lost.
        /// </summary>
        private unsafe void SaveSettings()
        {
            CPhoneSettings newPhoneSetting;
            CNameKeySetting newNameKeySetting;
            CLineKeySetting newLineKeySetting;
            HotKeyStruct newHotKey;
            CProgKeySetting newProgKey;
            CUrlSetting newUrl;
            byte* blob = (byte*)this.m_Blob;
            
            // The count is written before ResizeLineKeys, and resizing comes before elements are
            // fetched by index, so the record's count matches the list size.
            this.m_iNumberOfLineKeys = this.m_LineKeySettings.Length;
            *(int*)(blob + 20) = this.m_iNumberOfLineKeys;
            LineKeyList* lineKeys = (LineKeyList*)(blob + 24);
            NativeBlob.ResizeLineKeys(lineKeys, this.m_iNumberOfLineKeys);
            for (int i = 0; i < this.m_iNumberOfLineKeys; i++)
            {
                // A null entry throws NullReferenceException here. Unlike phone settings, line
                // keys have no null check.
                newLineKeySetting = this.m_LineKeySettings[i];
                byte* lineKey = (byte*)NativeBlob.LineKeyAt(lineKeys, i);
                *(int*)(lineKey + 12) = newLineKeySetting.HideDialNumber;
                // Each managed string is copied to unmanaged UTF-16 memory with
                // StringToHGlobalUni, and that pointer is handed to AssignString for the string
                // field in the element.
                IntPtr platformStringTitle = Marshal.StringToHGlobalUni(newLineKeySetting.Title);
                NativeBlob.AssignString((SClWString*)(lineKey + 16), (char*)platformStringTitle.ToPointer());
                IntPtr platformStringExtensionOutGoing = Marshal.StringToHGlobalUni(newLineKeySetting.ExtensionOutGoing);
                NativeBlob.AssignString((SClWString*)lineKey, (char*)platformStringExtensionOutGoing.ToPointer());
                IntPtr platformStringExtensionInComing = Marshal.StringToHGlobalUni(newLineKeySetting.ExtensionInComing);
                NativeBlob.AssignString((SClWString*)(lineKey + 4), (char*)platformStringExtensionInComing.ToPointer());
                *(int*)(lineKey + 20) = newLineKeySetting.EnableWrapUpTime;
                *(int*)(lineKey + 24) = newLineKeySetting.WrapUpTimeout;
                *(int*)(lineKey + 28) = newLineKeySetting.LineDisabled;
                *(int*)(lineKey + 32) = newLineKeySetting.DefaultLine;
                *(int*)(lineKey + 8) = newLineKeySetting.ExtOutByAdmin;
            }
            
            // Name keys follow the same order: the public count is taken from the array length,
            // stored at 44, and the list at 48 is resized before the loop.
            this.m_iNumberOfNameKeys = this.m_NameKeySettings.Length;
            *(int*)(blob + 44) = this.m_iNumberOfNameKeys;
            NameKeyList* nameKeys = (NameKeyList*)(blob + 48);
            NativeBlob.ResizeNameKeys(nameKeys, this.m_iNumberOfNameKeys);
            for (int i = 0; i < this.m_iNumberOfNameKeys; i++)
            {
                newNameKeySetting = this.m_NameKeySettings[i];
                byte* nameKey = (byte*)NativeBlob.NameKeyAt(nameKeys, i);
                IntPtr platformStringDialNumber = Marshal.StringToHGlobalUni(newNameKeySetting.DialNumber);
                NativeBlob.AssignString((SClWString*)nameKey, (char*)platformStringDialNumber.ToPointer());
                *(int*)(nameKey + 4) = newNameKeySetting.DeleteBeforeDial;
                *(int*)(nameKey + 8) = newNameKeySetting.DialImmediately;
                *(int*)(nameKey + 12) = newNameKeySetting.DirectCall;
                IntPtr platformStringTitle2 = Marshal.StringToHGlobalUni(newNameKeySetting.Title);
                NativeBlob.AssignString((SClWString*)(nameKey + 16), (char*)platformStringTitle2.ToPointer());
                IntPtr platformStringUserBitmap = Marshal.StringToHGlobalUni(newNameKeySetting.UserBitmap);
                NativeBlob.AssignString((SClWString*)(nameKey + 20), (char*)platformStringUserBitmap.ToPointer());
                *(int*)(nameKey + 32) = newNameKeySetting.m_pHotKeyStruct.Alt;
                *(int*)(nameKey + 24) = newNameKeySetting.m_pHotKeyStruct.Ctrl;
                *(int*)(nameKey + 28) = newNameKeySetting.m_pHotKeyStruct.Shift;
                *(int*)(nameKey + 44) = newNameKeySetting.m_pHotKeyStruct.Command;
                *(int*)(nameKey + 40) = newNameKeySetting.m_pHotKeyStruct.ScanCode;
                *(int*)(nameKey + 36) = newNameKeySetting.m_pHotKeyStruct.Key;
            }
            
            *(int*)(blob + 68) = this.m_bPhoneControl;
            *(int*)(blob + 72) = this.m_bDefaultForwardImmediately;
            // The forwarding dial numbers are written to the offsets read at load: 76, 88, 104 and
            // 116.
            IntPtr platformStringm_sDefaultForwardImmediatelyDialNumber = Marshal.StringToHGlobalUni(this.m_sDefaultForwardImmediatelyDialNumber);
            NativeBlob.AssignString((SClWString*)(blob + 76), (char*)platformStringm_sDefaultForwardImmediatelyDialNumber.ToPointer());
            *(int*)(blob + 80) = this.m_bDefaultForwardImmediatelyToVoicemail;
            *(int*)(blob + 84) = this.m_bTemporaryForwardImmediately;
            IntPtr platformStringm_sTemporaryForwardImmediatelyDialNumber = Marshal.StringToHGlobalUni(this.m_sTemporaryForwardImmediatelyDialNumber);
            NativeBlob.AssignString((SClWString*)(blob + 88), (char*)platformStringm_sTemporaryForwardImmediatelyDialNumber.ToPointer());
            *(int*)(blob + 92) = this.m_bTemporaryForwardImmediatelyToVoicemail;
            *(int*)(blob + 96) = this.m_bForwardDelayed;
            *(int*)(blob + 100) = this.m_iForwardDelayedTimeout;
            IntPtr platformStringm_sForwardDelayedDialnumber = Marshal.StringToHGlobalUni(this.m_sForwardDelayedDialnumber);
            NativeBlob.AssignString((SClWString*)(blob + 104), (char*)platformStringm_sForwardDelayedDialnumber.ToPointer());
            *(int*)(blob + 108) = this.m_bForwardDelayedToVoicemail;
            *(int*)(blob + 112) = this.m_bForwardOnBusy;
            IntPtr platformStringm_sForwardOnBusyDialnumber = Marshal.StringToHGlobalUni(this.m_sForwardOnBusyDialnumber);
            NativeBlob.AssignString((SClWString*)(blob + 116), (char*)platformStringm_sForwardOnBusyDialnumber.ToPointer());
            *(int*)(blob + 120) = this.m_bForwardOnBusyToVoicemail;
            *(int*)(blob + 124) = this.m_bAlwaysAutoredial;
            *(int*)(blob + 128) = this.m_iAutoredialTimeout;
            
            *(int*)(blob + 432) = this.m_RedirectionHistoryArray.Length;
            // For history, only the record's count at 432 is written. The private history count
            // field is left as it was.
            HistoryList* history = (HistoryList*)(blob + 436);
            NativeBlob.ResizeHistory(history, this.m_RedirectionHistoryArray.Length);
            for (int i = 0; i < this.m_RedirectionHistoryArray.Length; i++)
            {
                IntPtr platformStringDialNumber2 = Marshal.StringToHGlobalUni(this.m_RedirectionHistoryArray[i].DialNumber);
                // Each history element is a string handle on its own, so the element pointer goes
                // straight to AssignString.
                NativeBlob.AssignString((SClWString*)NativeBlob.HistoryEntryAt(history, i), (char*)platformStringDialNumber2.ToPointer());
            }
            
            *(int*)(blob + 132) = this.m_bRecordingEnabled;
            *(int*)(blob + 136) = this.m_bRecordAllCalls;
            *(int*)(blob + 140) = this.m_bStoreCallbackToSeparateFile;
            // The recordings folder string goes to offset 144, between the recording flags and the
            // application sharing flags.
            IntPtr platformStringm_szRecordedCallsFolder = Marshal.StringToHGlobalUni(this.m_szRecordedCallsFolder);
            NativeBlob.AssignString((SClWString*)(blob + 144), (char*)platformStringm_szRecordedCallsFolder.ToPointer());
            *(int*)(blob + 148) = this.m_bAppSharingAllowed;
            *(int*)(blob + 152) = this.m_bAppSharingEnabled;
            *(int*)(blob + 156) = this.m_bUseVanityNumbers;
            *(int*)(blob + 172) = this.m_bEditSkinModeAllowed;
            *(int*)(blob + 176) = this.m_bSkinChangeAllowed;
            *(int*)(blob + 184) = this.m_bMaximizeOnSecondCall;
            *(int*)(blob + 188) = this.m_bDontShowEnterEditDlg;
            *(int*)(blob + 192) = this.m_bMinimizeToTrayIcon;
            *(int*)(blob + 196) = this.m_bCallNotificationInTray;
            *(int*)(blob + 204) = this.m_bMinimizeWhenInactive;
            *(int*)(blob + 208) = this.m_bAlwaysOnTop;
            *(int*)(blob + 212) = this.m_bPopUpOnIncomingCall;
            *(int*)(blob + 216) = this.m_bPopUpWhenActive;
            *(int*)(blob + 220) = this.m_bAcceptCallsWithReturn;
            *(int*)(blob + 224) = this.m_bEnableNumLock;
            *(int*)(blob + 228) = this.m_bTransferViaHookOn;
            *(int*)(blob + 236) = this.m_iDefaultCheckVoicemail;
            IntPtr platformStringm_szSkinName = Marshal.StringToHGlobalUni(this.m_szSkinName);
            // The skin name goes to 232. The int at 236 and the two ringing sound strings at 240
            // and 244 surround it, as in LoadSettings.
            NativeBlob.AssignString((SClWString*)(blob + 232), (char*)platformStringm_szSkinName.ToPointer());
            IntPtr platformStringm_szRingingSoundInternal = Marshal.StringToHGlobalUni(this.m_szRingingSoundInternal);
            NativeBlob.AssignString((SClWString*)(blob + 240), (char*)platformStringm_szRingingSoundInternal.ToPointer());
            IntPtr platformStringm_szRingingSoundExternal = Marshal.StringToHGlobalUni(this.m_szRingingSoundExternal);
            NativeBlob.AssignString((SClWString*)(blob + 244), (char*)platformStringm_szRingingSoundExternal.ToPointer());
            *(int*)(blob + 248) = this.m_iRingingInternalInterval;
            *(int*)(blob + 252) = this.m_iRingingExternalInterval;
            *(int*)(blob + 256) = this.m_iRingingInternalLevel;
            *(int*)(blob + 260) = this.m_iRingingExternalLevel;
            *(int*)(blob + 396) = this.m_bSignalGroupNotificationCall;
            *(int*)(blob + 264) = this.m_bEnableKnockingSound;
            *(int*)(blob + 268) = this.m_iCtiRingingMode;
            *(int*)(blob + 272) = this.m_bUsePhoneHeadset;
            *(int*)(blob + 524) = this.m_bEnableCallRoutingManager;
            *(int*)(blob + 528) = this.m_bEnableGraphicalScriptEditor;
            *(int*)(blob + 652) = this.m_bEnableMobileExtensionUse;
            *(int*)(blob + 532) = this.m_bEnableLocalSettings;
            *(int*)(blob + 536) = this.m_bEnableSoundWizard;
            *(int*)(blob + 540) = this.m_bEnableUserProfile;
            *(int*)(blob + 544) = this.m_bEnableForwardings;
            *(int*)(blob + 548) = this.m_bEnableEditGlobalPhonebook;
            *(int*)(blob + 656) = this.m_bUserDefinedEncryptionAllowed;
            *(int*)(blob + 660) = this.m_bUserVideoAllowed;
            *(int*)(blob + 160) = this.m_bUseIMClientAllowed;
            *(int*)(blob + 164) = this.m_bUploadOwnUserPictureAllowed;
            *(int*)(blob + 168) = this.m_bChangeOwnUserPictureAllowed;
            *(int*)(blob + 496) = (int)this.m_CtiMasterLastIP;
            *(int*)(blob + 500) = (int)this.m_CtiSlaveLastIP;
            
            // URL keys: the public count is set from the array, stored at 324, and the list at 328
            // is resized before the loop.
            this.m_iNumberOfUrlKeys = this.m_UrlKeySettings.Length;
            *(int*)(blob + 324) = this.m_iNumberOfUrlKeys;
            UrlKeyList* urlKeys = (UrlKeyList*)(blob + 328);
            NativeBlob.ResizeUrlKeys(urlKeys, this.m_iNumberOfUrlKeys);
            for (int i = 0; i < this.m_iNumberOfUrlKeys; i++)
            {
                newUrl = this.m_UrlKeySettings[i];
                byte* urlKey = (byte*)NativeBlob.UrlKeyAt(urlKeys, i);
                IntPtr platformStringCommandLine = Marshal.StringToHGlobalUni(newUrl.CommandLine);
                NativeBlob.AssignString((SClWString*)urlKey, (char*)platformStringCommandLine.ToPointer());
                IntPtr platformStringCurrentDirectory = Marshal.StringToHGlobalUni(newUrl.CurrentDirectory);
                NativeBlob.AssignString((SClWString*)(urlKey + 4), (char*)platformStringCurrentDirectory.ToPointer());
                IntPtr platformStringTitle3 = Marshal.StringToHGlobalUni(newUrl.Title);
                NativeBlob.AssignString((SClWString*)(urlKey + 8), (char*)platformStringTitle3.ToPointer());
                IntPtr platformStringUserBitmap2 = Marshal.StringToHGlobalUni(newUrl.UserBitmap);
                NativeBlob.AssignString((SClWString*)(urlKey + 12), (char*)platformStringUserBitmap2.ToPointer());
            }
            
            // The count includes null slots, so the native list gets one element for each array
            // slot, whether filled or not.
            this.m_iNumberOfPhoneSettings = this.m_PhoneSettings.Length;
            *(int*)(blob + 604) = this.m_iNumberOfPhoneSettings;
            PhoneSettingsList* phoneSettings = (PhoneSettingsList*)(blob + 608);
            NativeBlob.ResizePhoneSettings(phoneSettings, this.m_iNumberOfPhoneSettings);
            for (int i = 0; i < this.m_iNumberOfPhoneSettings; i++)
            {
                newPhoneSetting = this.m_PhoneSettings[i];
                // A null phone entry is skipped, and its native element keeps whatever
                // ResizePhoneSettings left there.
                if (newPhoneSetting != null)
                {
                    byte* phoneSetting = (byte*)NativeBlob.PhoneSettingsAt(phoneSettings, i);
                    IntPtr platformStringPhoneType = Marshal.StringToHGlobalUni(newPhoneSetting.PhoneType);
                    NativeBlob.AssignString((SClWString*)phoneSetting, (char*)platformStringPhoneType.ToPointer());
                    *(int*)(phoneSetting + 4) = newPhoneSetting.NumberOfProgKeys;
                    ProgKeyList* progKeys = (ProgKeyList*)(phoneSetting + 8);
                    // NumberOfProgKeys sets both the native key list size and the loop bound.
                    // m_ProgKeySettings must therefore hold at least that many entries, or
                    // indexing throws IndexOutOfRangeException.
                    NativeBlob.ResizeProgKeys(progKeys, newPhoneSetting.NumberOfProgKeys);
                    for (int j = 0; j < *(int*)(phoneSetting + 4); j++)
                    {
                        newProgKey = newPhoneSetting.m_ProgKeySettings[j];
                        // A null managed key or a null native element is skipped, leaving that
                        // native key as it was after the resize.
                        if (newProgKey != null && NativeBlob.ProgKeyAt(progKeys, j) != null)
                        {
                            *(int*)NativeBlob.ProgKeyAt(progKeys, j) = newProgKey.ItspKeyCode;
                            *(int*)((byte*)NativeBlob.ProgKeyAt(progKeys, j) + 4) = newProgKey.SortOfKey;
                            *(int*)((byte*)NativeBlob.ProgKeyAt(progKeys, j) + 8) = newProgKey.Mapping;
                        }
                    }
                    *(int*)(phoneSetting + 28) = newPhoneSetting.RingingToneInternal;
                    *(int*)(phoneSetting + 32) = newPhoneSetting.VolumeOfRingingToneInternal;
                    *(int*)(phoneSetting + 36) = newPhoneSetting.RingingToneExternal;
                    *(int*)(phoneSetting + 40) = newPhoneSetting.VolumeOfRingingToneExternal;
                    *(int*)(phoneSetting + 44) = newPhoneSetting.VolumeOfHandsfreeSpeaker;
                    *(int*)(phoneSetting + 48) = newPhoneSetting.VolumeOfHandsetSpeaker;
                    *(int*)(phoneSetting + 52) = newPhoneSetting.VolumeOfHeadsetSpeaker;
                    *(int*)(phoneSetting + 56) = newPhoneSetting.VolumeOfHandsfreeMicrophone;
                    *(int*)(phoneSetting + 84) = (int)newPhoneSetting.SelfLabelingFlags;
                }
            }
            
            // Hotkeys: the public count is set from the array, stored at 408, and the list at 412
            // is resized.
            this.m_iNumberOfHotkeys = this.m_HotkeySettings.Length;
            *(int*)(blob + 408) = this.m_iNumberOfHotkeys;
            HotKeyList* hotKeys = (HotKeyList*)(blob + 412);
            NativeBlob.ResizeHotKeys(hotKeys, this.m_iNumberOfHotkeys);
            for (int i = 0; i < this.m_iNumberOfHotkeys; i++)
            {
                newHotKey = this.m_HotkeySettings[i];
                byte* hotKey = (byte*)NativeBlob.HotKeyAt(hotKeys, i);
                *(int*)hotKey = newHotKey.Ctrl;
                *(int*)(hotKey + 4) = newHotKey.Shift;
                *(int*)(hotKey + 8) = newHotKey.Alt;
                *(int*)(hotKey + 12) = newHotKey.Key;
                *(int*)(hotKey + 16) = newHotKey.ScanCode;
                *(int*)(hotKey + 20) = newHotKey.Command;
            }
            
            RingingSoundList* ringingSounds = (RingingSoundList*)(blob + 456);
            // Only the list is resized and no separate count is written. This matches the load
            // path, which reads the count from the list itself.
            NativeBlob.ResizeRingingSounds(ringingSounds, this.m_RingingSoundArray.Length);
            for (int i = 0; i < this.m_RingingSoundArray.Length; i++)
            {
                byte* ringingSound = (byte*)NativeBlob.RingingSoundAt(ringingSounds, i);
                IntPtr platformStringName = Marshal.StringToHGlobalUni(this.m_RingingSoundArray[i].Name);
                NativeBlob.AssignString((SClWString*)ringingSound, (char*)platformStringName.ToPointer());
                IntPtr platformStringNumber = Marshal.StringToHGlobalUni(this.m_RingingSoundArray[i].Number);
                NativeBlob.AssignString((SClWString*)(ringingSound + 4), (char*)platformStringNumber.ToPointer());
                IntPtr platformStringFileName = Marshal.StringToHGlobalUni(this.m_RingingSoundArray[i].FileName);
                NativeBlob.AssignString((SClWString*)(ringingSound + 8), (char*)platformStringFileName.ToPointer());
                *(int*)(ringingSound + 12) = this.m_RingingSoundArray[i].RingingInterval;
                *(int*)(ringingSound + 16) = (int)this.m_RingingSoundArray[i].SWWaveEndpoingRingingLevel;
            }
            
            *(int*)(blob + 580) = this.m_SpecialRelation.Length;
            SpecialRelationList* specialRelations = (SpecialRelationList*)(blob + 584);
            // The count just stored at 580 is read back to size the list, so the record's count
            // and the list agree.
            NativeBlob.ResizeSpecialRelations(specialRelations, *(int*)(blob + 580));
            for (int i = 0; i < this.m_SpecialRelation.Length; i++)
            {
                byte* specialRelation = (byte*)NativeBlob.SpecialRelationAt(specialRelations, i);
                *(int*)specialRelation = (int)this.m_SpecialRelation[i].PartnerUserId;
                *(int*)(specialRelation + 4) = (int)this.m_SpecialRelation[i].RelationType;
            }
            
            *(int*)(blob + 276) = this.m_LatestCallerTimeStamp.Year;
            *(int*)(blob + 280) = this.m_LatestCallerTimeStamp.Month;
            *(int*)(blob + 284) = this.m_LatestCallerTimeStamp.Day;
            *(int*)(blob + 288) = this.m_LatestCallerTimeStamp.Hour;
            *(int*)(blob + 292) = this.m_LatestCallerTimeStamp.Minute;
            *(int*)(blob + 296) = this.m_LatestCallerTimeStamp.Second;
            *(int*)(blob + 300) = this.m_LatestCallbackRequestTimeStamp.Year;
            *(int*)(blob + 304) = this.m_LatestCallbackRequestTimeStamp.Month;
            *(int*)(blob + 308) = this.m_LatestCallbackRequestTimeStamp.Day;
            *(int*)(blob + 312) = this.m_LatestCallbackRequestTimeStamp.Hour;
            *(int*)(blob + 316) = this.m_LatestCallbackRequestTimeStamp.Minute;
            *(int*)(blob + 320) = this.m_LatestCallbackRequestTimeStamp.Second;
        }
        
        /// <summary>
        /// Replaces the record with a user's configuration data and loads the fields from it. Data
        /// that end early or give a negative count are refused with an InvalidDataException.
        /// </summary>
        public unsafe void SetBLOB(byte[] blob)
        {
            // FromBytes fills the existing record in place, then LoadSettings rebuilds every
            // managed list and field from it. If FromBytes throws, LoadSettings does not run and
            // the fields keep their earlier values.
            NativeBlob.FromBytes(this.m_Blob, blob);
            this.LoadSettings();
        }

        /// <summary>
        /// Writes the fields into the record and returns its byte form, the user's configuration
        /// data.
        /// </summary>
        public unsafe byte[] GetBLOB()
        {
            // Saving first makes the bytes include edits made to the public fields since the last
            // load.
            this.SaveSettings();
            return NativeBlob.ToBytes(this.m_Blob);
        }

        /// <summary>
        /// Saves the fields into the record before asking for its size, so the result reflects the
        /// current field values. As a side effect, the record and the public list counts are
        /// updated, just as GetBLOB would update them.
        /// </summary>
        public unsafe int GetSizeOfBLOB()
        {
            this.SaveSettings();
            return NativeBlob.GetBlobSize(this.m_Blob);
        }
        
        /// <summary>
        /// With bDisposing false nothing is released. This class declares no finalizer, so the
        /// record is freed only through Dispose().
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (bDisposing)
            {
                this.ReleaseBlob();
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            // Called after the record is released, so any finalizer a derived class declares does
            // not run for this object.
            GC.SuppressFinalize(this);
        }
    }
}
