/*
 * Numbers the five registry root hives from 0 to 4; the values are plain integers, not native hive
 * handles.
 */
using System.Security.Principal;
using System.ServiceProcess;
using System.Management;
using System.Configuration.Install;
using System.Security.AccessControl;
using System.Security.Permissions;
using Microsoft.Win32;

namespace BeltaTro
{
    enum BaseKeys
    {
        HKEY_LOCAL_MACHINE = 0,
        HKEY_CURRENT_USER = 1,
        HKEY_CLASSES_ROOT = 2,
        HKEY_USERS = 3,
        HKEY_CURRENT_CONFIG = 4
    }
}
