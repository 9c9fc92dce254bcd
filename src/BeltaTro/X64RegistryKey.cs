/*
 * Wraps one raw native registry handle and sends each operation through RegistryInterop, mostly in
 * the 64-bit registry view. The handle given to the constructor belongs to this object: Close
 * re-enables reflection if DisableReflection turned it off, closes the handle and zeroes it, and
 * Dispose simply calls Close. GetRegkeyValue and GetSubKeyNames return early on a zero handle,
 * while Open and the delete methods only write a message and still make the API call. Handles
 * returned by Open are separate and are not tracked here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace BeltaTro
{
    class X64RegistryKey : IDisposable
    {
        #region API_Return_Values

        /// <summary>
        /// Compared against the uint codes the interop calls return, where zero means success.
        /// </summary>
        public const int SUCCESS = 0;

        #endregion

        #region Data members

        UIntPtr _BaseKey = UIntPtr.Zero;

        #endregion

        #region Properties

        public UIntPtr BaseKey
        {
            get { return _BaseKey; }
            private set { _BaseKey = value; }
        }
        
        /// <summary>
        /// Becomes true only after a successful RegDisableReflectionKey call; Close reads it to
        /// decide whether to call RegEnableReflectionKey.
        /// </summary>
        public bool RedirectionDisabled
        {
            get;
            private set;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Close later passes this handle to RegCloseKey.
        /// </summary>
        public X64RegistryKey(UIntPtr basekey)
        {
            BaseKey = basekey;
        }

        /// <summary>
        /// Empty, so garbage collection never releases the handle; only Dispose or Close does.
        /// </summary>
        ~X64RegistryKey()
        {
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// The flag is set only when the API call succeeds, so a failed call is tried again on the
        /// next one, and Close turns reflection back on only where it was turned off.
        /// </summary>
        public uint DisableReflection()
        {
            // If reflection is already off, no API call is made and SUCCESS is returned.
            uint ret_code = SUCCESS;

            if ( !RedirectionDisabled )
            {
                ret_code = RegistryInterop.RegDisableReflectionKey( BaseKey );
                RedirectionDisabled = ( ret_code == SUCCESS );
            }

            if ( ret_code != SUCCESS )
                Console.WriteLine( "RegDisableReflectionKey API failed with return value - {0}", ret_code );

            return ret_code;
        }

        /// <summary>
        /// Opens subkey under BaseKey for reading in the 64-bit view; the new handle in hkey is the
        /// caller's to close and is not managed by this object.
        /// </summary>
        public uint Open( string subkey, out UIntPtr hkey )
        {
            uint ret_code = 0;
            
            if ( UIntPtr.Zero == BaseKey )
            {                
                Console.WriteLine( "OpenX64Regkey: Basekey value is null!!!!" );
            }

            ret_code = RegistryInterop.RegOpenKeyEx( BaseKey, subkey, 0, 0x20119 /*KEY_READ | KEY_WOW64_64KEY*/, out hkey );
            if ( ret_code != SUCCESS )
            {
                Console.WriteLine( "RegOpenKeyEx API call failed. Return - {0}", ret_code );
            }

            return ret_code;
        }

        /// <summary>
        /// Deletes subkey together with all its subkeys and values, returning true only when
        /// RegDeleteTree succeeds.
        /// </summary>
        public bool RegDeleteTree( string subkey )
        {
            // A null subkey would make RegDeleteTree clear the opened key itself, so null and
            // empty names are refused.
            if ( string.IsNullOrEmpty( subkey ) )
                return false;

            if ( UIntPtr.Zero == BaseKey )
            {                
                Console.WriteLine( "DeleteRegkeyEx: Basekey value is null!!!!" );
            }

            bool status = false;
            UIntPtr destKey = UIntPtr.Zero;
            try
            {
                // Opening an empty subkey yields a second handle to the same key with full access,
                // whatever rights BaseKey was opened with.
                uint ret_code = RegistryInterop.RegOpenKeyEx( BaseKey, string.Empty, 0, 0xF013F /*KEY_ALL_ACCESS | KEY_WOW64_64KEY*/ , out destKey );
                if ( ret_code != SUCCESS )
                {
                    return status;
                }
                
                ret_code = RegistryInterop.RegDeleteTree( destKey, subkey );
                if ( ret_code != SUCCESS )
                {
                    Console.WriteLine( "RegDeleteTree API call failed. Return - {0}", ret_code );
                }
                else
                    status = true;
            }
            catch ( Exception ex )
            {
                Console.WriteLine( "DeleteRegkeyEx threw exception: {0}", ex.Message );                
            }
            finally
            {
                // Runs after the early return as well, so the extra handle is always closed.
                if ( UIntPtr.Zero != destKey )
                {
                    RegistryInterop.RegCloseKey( destKey );
                    destKey = UIntPtr.Zero;
                }
            }
            return status;
        }

        /// <summary>
        /// Removes one key in the 64-bit view; the Win32 call refuses a key that still has subkeys,
        /// and the error code is reduced to a bool.
        /// </summary>
        public bool RegDeleteKeyEx( string subkey )
        {            
            if ( UIntPtr.Zero == BaseKey )
            {
                Console.WriteLine( "DeleteRegkey: Basekey value is null!!!!" );
            }

            return ( RegistryInterop.RegDeleteKeyEx( BaseKey, subkey, RegistryInterop.KEY_WOW64_64KEY, IntPtr.Zero ) == SUCCESS );
        }

        /// <summary>
        /// Deletes a value stored directly under BaseKey; any non-zero code gives false.
        /// </summary>
        public bool RegDeleteValue( string value )
        {
            if ( UIntPtr.Zero == BaseKey )
            {               
                Console.WriteLine( "RegDeleteValue: Basekey value is null!!!!" );
            }

            bool status = true;
            uint ret_code = RegistryInterop.RegDeleteValue( BaseKey, value );
            if ( ret_code != SUCCESS )
            {
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Uses the two-call pattern: the first query with a null buffer only reports the data
        /// size, then a buffer of that size is allocated and queried again. Only string and DWORD
        /// values are converted; any other type, a missing value, zero-length data or an exception
        /// gives an empty string.
        /// </summary>
        public string GetRegkeyValue( string name )
        {
            if ( UIntPtr.Zero == BaseKey )
            {
                return string.Empty;
            }

            int datasize = 0;
            uint type = 0;
            string result = string.Empty;
            IntPtr ptrbuf = IntPtr.Zero;
            try
            {
                uint ret_code = RegistryInterop.RegQueryValueEx( BaseKey, name, IntPtr.Zero, ref type, ptrbuf, ref datasize );
                if ( ret_code != SUCCESS || datasize == 0 ) // ERROR_SUCCESS 
                    return string.Empty;

                ptrbuf = Marshal.AllocHGlobal( datasize );

                ret_code = RegistryInterop.RegQueryValueEx( BaseKey, name, IntPtr.Zero, ref type, ptrbuf, ref datasize );
                if ( ret_code != SUCCESS ) // ERROR_SUCCESS 
                    return string.Empty;

                RegistryValueKind regvalue_type = (RegistryValueKind)type;
                switch ( regvalue_type )
                {
                    case RegistryValueKind.String:
                        // Reads up to the first null character, so the stored terminator is
                        // dropped.
                        result = Marshal.PtrToStringUni( ptrbuf );
                        break;

                    case RegistryValueKind.DWord:
                        // A DWORD is formatted as hex with no prefix, e.g. 255 gives "FF" and -1
                        // gives "FFFFFFFF".
                        result = Marshal.ReadInt32( ptrbuf ).ToString( "X" );
                        break;
                }

            }
            catch ( Exception ex )
            {
                Console.WriteLine( "Exception message: {0}, Stack: {1}", ex.Message, ex.StackTrace );
            }
            finally
            {
                // FreeHGlobal on IntPtr.Zero does nothing, so this is harmless when the early
                // returns left no buffer.
                Marshal.FreeHGlobal( ptrbuf );
            }
            return result;
        }

        public string[] GetSubKeyNames()
        {
            if ( UIntPtr.Zero == BaseKey )
            {
                return null;
            }
            uint cSubKeys = 0, retCode = 0, cchClass = 0, cbMaxSubKeyLen = 0, cbMaxClassLen = 0, cValues = 0, cbMaxValueNameLen = 0, cbMaxValueLen = 0, cbSecurityDescriptor = 0;            
            StringBuilder achClass;

            // Only cSubKeys is used, to size the result array.
            RegistryInterop.RegQueryInfoKey( BaseKey, out achClass, ref cchClass, IntPtr.Zero, out cSubKeys, out cbMaxSubKeyLen, out cbMaxClassLen, out cValues, out cbMaxValueNameLen, out cbMaxValueLen, out cbSecurityDescriptor, IntPtr.Zero );
            string[] names = new string[cSubKeys];
            StringBuilder achKey;
            uint cbName = 1024;
            // i advances only on success, so a retry after ERROR_MORE_DATA asks for the same index
            // again; any other error ends the loop and leaves the remaining entries null.
            for ( uint i = 0; i < cSubKeys; )
            {
                achKey = new StringBuilder( 1024 );
                Int64 datetimestsamp;
                retCode = RegistryInterop.RegEnumKeyEx( BaseKey, i, achKey, ref cbName, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, out datetimestsamp );
                // cbName is in/out: a success shrinks it to the returned name's length, e.g. 2
                // after "ab", so a longer next name such as "abcdef" returns ERROR_MORE_DATA;
                // resetting it to 1024 restores the full buffer size for the retry.
                if ( retCode == RegistryInterop.ERROR_MORE_DATA )
                {
                    cbName = 1024;
                    continue;
                }

                if ( retCode == SUCCESS )
                {
                    names[i++] = achKey.ToString();
                }
                else
                    break;

            }
            return names;

        }

        /// <summary>
        /// Reflection must be re-enabled before the handle is closed, because
        /// RegEnableReflectionKey needs an open handle; zeroing BaseKey makes a second Close or
        /// Dispose do nothing.
        /// </summary>
        public void Close()
        {
            if ( UIntPtr.Zero != BaseKey )
            {
                if ( RedirectionDisabled )
                {
                    RegistryInterop.RegEnableReflectionKey( BaseKey );
                    RedirectionDisabled = false;
                }
                RegistryInterop.RegCloseKey( BaseKey );
                BaseKey = UIntPtr.Zero;
            }
        }
        #endregion
    }
}
