/*
 * Declares interop types for Windows token and process APIs: the token type and impersonation
 * level codes, plus structures laid out like the Win32 PROCESS_INFORMATION and
 * SECURITY_ATTRIBUTES.
 */
using System;
using System.Security.Principal;
using System.ServiceProcess;
using System.Management;
using System.Configuration.Install;
using System.Security.AccessControl;
using System.Security.Permissions;
using Microsoft.Win32;

namespace PelvoVia
{
    internal enum TOKEN_TYPE
    {
        TokenPrimary = 1,
        TokenImpersonation = 2
    }

    internal enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous = 0,
        SecurityIdentification = 1,
        SecurityImpersonation = 2,
        SecurityDelegation = 3,
    }
    internal struct PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public uint dwProcessId;
        public uint dwThreadId;
    }

    internal struct SECURITY_ATTRIBUTES
    {
        /// <summary>
        /// Win32 expects the caller to set this to the structure's size, for example from
        /// Marshal.SizeOf.
        /// </summary>
        public uint nLength;
        public IntPtr lpSecurityDescriptor;
        public bool bInheritHandle;
    }
   
}
