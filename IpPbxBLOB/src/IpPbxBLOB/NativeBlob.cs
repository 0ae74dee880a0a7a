using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace IpPbxBLOB
{
    /// <summary>
    /// The native record of a user's client settings: 664 bytes of 4-byte slots at the offsets that
    /// UserSettings.LoadSettings and SaveSettings use.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 664)]
    public struct SClPrivateUserAttributes { }

    /// <summary>
    /// A string slot: the handle of a NUL-terminated UTF-16 block, 0 for "".
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    public struct SClWString { public int Handle; }

    // A list slot: the count of its entries and the handle of the block that holds them.
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct LineKeyList { public int Count; public int Handle; }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct NameKeyList { public int Count; public int Handle; }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct HistoryList { public int Count; public int Handle; }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct UrlKeyList { public int Count; public int Handle; }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct PhoneSettingsList { public int Count; public int Handle; }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct ProgKeyList { public int Count; public int Handle; }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct HotKeyList { public int Count; public int Handle; }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct RingingSoundList { public int Count; public int Handle; }
    [StructLayout(LayoutKind.Sequential, Size = 20)] public struct SpecialRelationList { public int Count; public int Handle; }

    /// <summary>
    /// Keeps the strings and list storage of the settings records in unmanaged memory. A 4-byte
    /// slot cannot hold a pointer on a 64-bit machine, so each block is referenced by an int handle
    /// kept here.
    /// </summary>
    public static class NativeBlob
    {
        // Each char describes one slot in offset order: 'i' an int and 's' a string of 4 bytes; an
        // upper-case letter a list of 20 bytes whose entries are laid out as Entries gives.
        private const string Record =
            "iiiiii" + "L" + "i" + "N" + "iisiisiiisiisiii" + "iiis" + "iiiiiiiiiiiiiiiiiiiii" +
            "sissiiiiiiiiiiiiiiiiiii" + "i" + "U" + "iiiiiiiiiiiiiiii" + "H" + "i" + "Y" + "R" +
            "iiiiiiiiiiiiiiiiiiiiiiiiiii" + "S" + "i" + "P" + "iiiiiiiii";

        private static readonly Dictionary<char, string> Entries = new Dictionary<char, string>
        {
            { 'L', "ssiisiiii" },       // line key, 36 bytes
            { 'N', "siiissiiiiii" },    // name key, 48 bytes
            { 'U', "ssss" },            // URL key, 16 bytes
            { 'Y', "s" },               // history entry, 4 bytes
            { 'H', "iiiiii" },          // hotkey, 24 bytes
            { 'R', "sssii" },           // ringing sound, 20 bytes
            { 'S', "ii" },              // special relation, 8 bytes
            { 'P', "siQiiiiiiiiiiiiiii" }, // phone setting, 88 bytes, its prog keys at +8
            { 'Q', "iii" },             // prog key, 12 bytes
        };

        private static readonly Dictionary<int, IntPtr> s_Blocks = new Dictionary<int, IntPtr>();
        private static int s_LastHandle;
        private static readonly IntPtr s_Empty = Alloc(2);

        private static int SlotSize(char c)
        {
            return char.IsUpper(c) ? 20 : 4;
        }

        private static int SizeOf(string layout)
        {
            int size = 0;
            foreach (char c in layout)
                size += SlotSize(c);
            return size;
        }

        private static IntPtr Alloc(int size)
        {
            IntPtr p = Marshal.AllocHGlobal(Math.Max(size, 1));
            for (int i = 0; i < size; i++)
                Marshal.WriteByte(p, i, 0);
            return p;
        }

        private static int AddBlock(IntPtr block)
        {
            lock (s_Blocks)
            {
                s_Blocks[++s_LastHandle] = block;
                return s_LastHandle;
            }
        }

        private static IntPtr Block(int handle)
        {
            lock (s_Blocks)
                return handle == 0 ? IntPtr.Zero : s_Blocks[handle];
        }

        private static void FreeBlock(int handle)
        {
            if (handle == 0)
                return;
            IntPtr block;
            lock (s_Blocks)
            {
                block = s_Blocks[handle];
                s_Blocks.Remove(handle);
            }
            Marshal.FreeHGlobal(block);
        }

        /// <summary>A new record with every slot zero: empty strings and empty lists.</summary>
        public static unsafe SClPrivateUserAttributes* NewAttributes()
        {
            return (SClPrivateUserAttributes*)Alloc(sizeof(SClPrivateUserAttributes)).ToPointer();
        }

        public static unsafe void free(void* p)
        {
            if (p != null)
                Marshal.FreeHGlobal((IntPtr)p);
        }

        /// <summary>
        /// Frees every string and list that the record reaches and leaves their slots zero. The
        /// record itself stays allocated; free releases it.
        /// </summary>
        public static unsafe void DeleteAttributes(SClPrivateUserAttributes* attributes, uint flags)
        {
            if (attributes != null)
                Release((byte*)attributes, Record);
        }

        private static unsafe void Release(byte* p, string layout)
        {
            foreach (char c in layout)
            {
                if (c == 's')
                {
                    FreeBlock(*(int*)p);
                    *(int*)p = 0;
                }
                else if (char.IsUpper(c))
                {
                    Resize((int*)p, 0, c);
                }
                p += SlotSize(c);
            }
        }

        public static unsafe char* GetString(SClWString* s)
        {
            IntPtr block = Block(s->Handle);
            return (char*)(block == IntPtr.Zero ? s_Empty : block).ToPointer();
        }

        /// <summary>Copies the NUL-terminated characters at value into the slot; null assigns "".</summary>
        public static unsafe void AssignString(SClWString* s, char* value)
        {
            FreeBlock(s->Handle);
            s->Handle = value == null ? 0 : NewString(new string(value));
        }

        private static unsafe int NewString(string value)
        {
            if (value.Length == 0)
                return 0;
            IntPtr block = Alloc((value.Length + 1) * 2);
            Marshal.Copy(value.ToCharArray(), 0, block, value.Length);
            return AddBlock(block);
        }

        /// <summary>
        /// Sets the list to count entries: the existing ones are kept, new ones are zero and dropped
        /// ones are released.
        /// </summary>
        private static unsafe void Resize(int* list, int count, char kind)
        {
            string layout = Entries[kind];
            int size = SizeOf(layout);
            int old = list[0];
            byte* block = (byte*)Block(list[1]).ToPointer();
            for (int i = count; i < old; i++)
                Release(block + i * size, layout);
            int handle = 0;
            if (count > 0)
            {
                IntPtr fresh = Alloc(count * size);
                Buffer.MemoryCopy(block, fresh.ToPointer(), count * size, Math.Min(old, count) * size);
                handle = AddBlock(fresh);
            }
            FreeBlock(list[1]);
            list[0] = count;
            list[1] = handle;
        }

        /// <summary>The entry at index, or null outside the list.</summary>
        private static unsafe void* At(int* list, int index, char kind)
        {
            if (index < 0 || index >= list[0])
                return null;
            return (byte*)Block(list[1]).ToPointer() + index * SizeOf(Entries[kind]);
        }

        public static unsafe void* LineKeyAt(LineKeyList* list, int index) { return At((int*)list, index, 'L'); }
        public static unsafe void* NameKeyAt(NameKeyList* list, int index) { return At((int*)list, index, 'N'); }
        public static unsafe void* HistoryEntryAt(HistoryList* list, int index) { return At((int*)list, index, 'Y'); }
        public static unsafe void* UrlKeyAt(UrlKeyList* list, int index) { return At((int*)list, index, 'U'); }
        public static unsafe void* PhoneSettingsAt(PhoneSettingsList* list, int index) { return At((int*)list, index, 'P'); }
        public static unsafe void* ProgKeyAt(ProgKeyList* list, int index) { return At((int*)list, index, 'Q'); }
        public static unsafe void* HotKeyAt(HotKeyList* list, int index) { return At((int*)list, index, 'H'); }
        public static unsafe void* RingingSoundAt(RingingSoundList* list, int index) { return At((int*)list, index, 'R'); }
        public static unsafe void* SpecialRelationAt(SpecialRelationList* list, int index) { return At((int*)list, index, 'S'); }

        public static unsafe int RingingSoundCount(RingingSoundList* list) { return list->Count; }

        public static unsafe void ResizeLineKeys(LineKeyList* list, int count) { Resize((int*)list, count, 'L'); }
        public static unsafe void ResizeNameKeys(NameKeyList* list, int count) { Resize((int*)list, count, 'N'); }
        public static unsafe void ResizeHistory(HistoryList* list, int count) { Resize((int*)list, count, 'Y'); }
        public static unsafe void ResizeUrlKeys(UrlKeyList* list, int count) { Resize((int*)list, count, 'U'); }
        public static unsafe void ResizePhoneSettings(PhoneSettingsList* list, int count) { Resize((int*)list, count, 'P'); }
        public static unsafe void ResizeProgKeys(ProgKeyList* list, int count) { Resize((int*)list, count, 'Q'); }
        public static unsafe void ResizeHotKeys(HotKeyList* list, int count) { Resize((int*)list, count, 'H'); }
        public static unsafe void ResizeRingingSounds(RingingSoundList* list, int count) { Resize((int*)list, count, 'R'); }
        public static unsafe void ResizeSpecialRelations(SpecialRelationList* list, int count) { Resize((int*)list, count, 'S'); }

        /// <summary>The length of the record's byte form.</summary>
        public static unsafe int GetBlobSize(SClPrivateUserAttributes* attributes)
        {
            return ToBytes(attributes).Length;
        }

        /// <summary>
        /// The record's byte form, in offset order: an int as 4 bytes little-endian, a string as its
        /// length and its UTF-16 characters, a list as its count and then its entries.
        /// </summary>
        public static unsafe byte[] ToBytes(SClPrivateUserAttributes* attributes)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode))
            {
                Write(writer, (byte*)attributes, Record);
            }
            return stream.ToArray();
        }

        private static unsafe void Write(BinaryWriter writer, byte* p, string layout)
        {
            foreach (char c in layout)
            {
                if (c == 'i')
                {
                    writer.Write(*(int*)p);
                }
                else if (c == 's')
                {
                    string value = new string(GetString((SClWString*)p));
                    writer.Write(value.Length);
                    writer.Write(value.ToCharArray());
                }
                else
                {
                    int count = *(int*)p;
                    writer.Write(count);
                    for (int i = 0; i < count; i++)
                        Write(writer, (byte*)At((int*)p, i, c), Entries[c]);
                }
                p += SlotSize(c);
            }
        }

        /// <summary>
        /// Replaces the record's content with the byte form in data. Data that end early or give a
        /// negative count are refused with an InvalidDataException.
        /// </summary>
        public static unsafe void FromBytes(SClPrivateUserAttributes* attributes, byte[] data)
        {
            DeleteAttributes(attributes, 1u);
            using (BinaryReader reader = new BinaryReader(new MemoryStream(data), Encoding.Unicode))
            {
                Read(reader, (byte*)attributes, Record);
            }
        }

        private static unsafe void Read(BinaryReader reader, byte* p, string layout)
        {
            foreach (char c in layout)
            {
                if (c == 'i')
                {
                    *(int*)p = ReadCount(reader, 0);
                }
                else if (c == 's')
                {
                    int length = ReadCount(reader, 2);
                    *(int*)p = NewString(new string(reader.ReadChars(length)));
                }
                else
                {
                    int count = ReadCount(reader, 4);
                    Resize((int*)p, count, c);
                    for (int i = 0; i < count; i++)
                        Read(reader, (byte*)At((int*)p, i, c), Entries[c]);
                }
                p += SlotSize(c);
            }
        }

        /// <summary>
        /// Reads an int. With a unit above 0 it is a count of items of at least unit bytes each,
        /// refused when negative or when the bytes left cannot hold that many.
        /// </summary>
        private static int ReadCount(BinaryReader reader, int unit)
        {
            Stream stream = reader.BaseStream;
            if (stream.Length - stream.Position < 4)
                throw new InvalidDataException("The settings data end early.");
            int value = reader.ReadInt32();
            if (unit > 0 && value < 0)
                throw new InvalidDataException("The settings data hold a negative count.");
            if (unit > 0 && (long)value * unit > stream.Length - stream.Position)
                throw new InvalidDataException("The settings data end early.");
            return value;
        }
    }
}
