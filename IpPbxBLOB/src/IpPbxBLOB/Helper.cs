/*
 * Holds a raw pointer to an unmanaged SClPrivateUserAttributes block and releases it through
 * IDisposable. Dispose() calls Dispose(true), which runs ReleasePhoneSettingsBlob; that method
 * calls NativeBlob.DeleteAttributes on a non-null block and then NativeBlob.free. The copy
 * constructor passes its argument to op_Assign unless the argument is the new instance itself.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using UINT = System.UInt32;
using INT32 = System.Int32;
using ULONG = System.UInt32;
using DWORD = System.UInt32;
using LPVOID = System.UInt32;
using FLOAT = System.Single;
using LONG = System.Int32;
using LPBOOL = System.UInt32;
using SIZE_T = System.UInt32;
using WPARAM = System.UInt32;
using LANGID = System.UInt16;
using BOOL = System.UInt32;
using BYTE = System.Byte;
using CHAR = System.Byte;
using WORD = System.UInt16;
using LPWSTR = System.String;
using LPCWSTR = System.String;
using HANDLE = System.UInt32;

namespace IpPbxBLOB
{
    public class Helper
        : IDisposable
    {
        #region class attributes from InfiPhoneLib.cs

        /// <summary>
        /// This raw pointer stays null until something assigns it, and this instance releases it.
        /// </summary>
        private unsafe SClPrivateUserAttributes* m_PhoneSettingsBlob;

        #endregion class attributes from InfiPhoneLib.cs

        public Helper()
        {
        }


        public Helper(Helper objother)
        {
            if(this != objother)
            {
                this.op_Assign(objother);
            }
        }


        #region Dtor Method from InfiPhoneLib.cs
        unsafe private void ReleasePhoneSettingsBlob()
        {
            if (m_PhoneSettingsBlob != null)
            {
                // DeleteAttributes runs only on a non-null block and always before free, so the
                // block is still valid while DeleteAttributes works on it.
                NativeBlob.DeleteAttributes(m_PhoneSettingsBlob, 1);
            }
            NativeBlob.free(m_PhoneSettingsBlob);

        }
        #endregion Dtor Method from InfiPhoneLib.cs
        #region Other Methods from InfiPhoneLib.cs
        [return: MarshalAs(UnmanagedType.U1)]
        [System.Runtime.CompilerServices.SpecialName]
        public bool op_Assign(IpPbxBLOB.Helper objother)
        {
            return true;
        }

        #endregion Other Methods from InfiPhoneLib.cs

        #region IDisposable Members
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the true path releases the unmanaged block, and a false argument leaves it
            // untouched.
            if (disposing)
            {
                this.ReleasePhoneSettingsBlob();
            }
        }

        public void Dispose()
        {
            Dispose(true);            
            // This tells the garbage collector not to run a finalizer for this instance once
            // disposal is done.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
