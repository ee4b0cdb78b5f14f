using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PelroRa
{
    /// <summary>
    /// Thin wrapper over the coredll registry calls. Each SetValue call opens an existing subkey
    /// with set-value access only, writes one value and closes the key.
    /// </summary>
    public class RegistryWin
    {
        //Import the OpenKey Entry Point from Coredll
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "RegOpenKeyEx", SetLastError = true)]
        private static extern int RegOpenKeyEx(
          UIntPtr hkey,
          string lpSubKey,
          uint ulOptions,
          KeyAccess samDesired,
          ref UIntPtr phkResult);

        //Import the SetValue Entry Point from Coredll
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "RegSetValueEx", SetLastError = true)]
        private static extern int RegSetValueEx(
                   UIntPtr hkey,
                   string lpValueName,
                   uint Reserved,
                   KeyType dwType,
                   byte[] lpData,
                   uint cbData);

        //Import the CloseKey Entry Point from Coredll
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "RegCloseKey", SetLastError = true)]
        private static extern int RegCloseKey(UIntPtr hkey);

        //Key Access Constants
        public enum KeyAccess : uint
        {
            /// <summary>
            ///	No read or write access.
            /// </summary>
            None = 0u,
            /// <summary>
            /// Permission to query subkey data.
            /// </summary>
            QueryValue = 0x0001,
            /// <summary>
            /// Permission to set subkey data.
            /// </summary>
            SetValue = 0x0002,
            /// <summary>
            /// Permission to create subkeys.
            /// </summary>
            CreateSubKey = 0x0004,
            /// <summary>
            /// Permission to enumerate subkeys.
            /// </summary>
            EnumerateSubKeys = 0x0008,
            /// <summary>
            /// Permission for change notification.
            /// </summary>
            Notify = 0x0010,
            /// <summary>
            /// Permission to create a symbolic link.
            /// </summary>
            CreateLink = 0x0020
        }

        //Key Type Constants
        public enum KeyType : uint
        {
            /// <summary>
            /// These numbers are passed to RegSetValueEx unchanged as the native registry type
            /// codes, so they must keep these values.
            /// </summary>
            None = 0, //REG_NONE
            String = 1, //REG_SZ
            Binary = 3, //REG_BINARY
            Dword = 4 //REG_DWORD            
        }

        //Handle to the Local Machine Key
        private static UIntPtr HKLM = new UIntPtr(0x80000002u);

        //Constant Reresentation for the Registry's Local Machine handle
        public enum RegistryHKEY : byte
        {
            /// <summary>
            /// This is the only member. SetValue maps it to HKLM and any other value to a zero
            /// handle.
            /// </summary>
            HKEY_LOCAL_MASHINE = 0
        }

        /* Sets a value in the registry.
         * Accepts root key, Subkey, Value Name, and string value as parameters. */
        public static void SetValue(RegistryHKEY hkey, string subKey, string valueName, string stringData)
        {
            //Handle to the HKLM UIntPtr
            UIntPtr hHandle = UIntPtr.Zero;
            // Stays zero unless RegOpenKeyEx fills it, so the finally block closes a handle only
            // when one was actually opened.
            UIntPtr result = UIntPtr.Zero;

            //Check to see if users wants the Local Machine Key
            //Otherwise, assume zero, aka nothing.handle
            switch (hkey)
            {
                case RegistryHKEY.HKEY_LOCAL_MASHINE:
                    hHandle = HKLM;
                    break;
                default:
                    hHandle = UIntPtr.Zero;
                    break;
            }

            // The finally block releases the opened key even if encoding or the write throws.
            try
            {
                // The handle written into result is used for the write and then closed. Unicode
                // encoding gives two bytes per character, so "ab" becomes 4 bytes, and that byte
                // count is passed as cbData.
                RegOpenKeyEx(hHandle, //Local Machine Registry Key
                                     subKey, // Subkey Path
                                     0u, // Reserved options, must be zero…
                                     KeyAccess.SetValue,
                                     ref result // Receives handle to the newly opened key.
                                    );

                //Convert the string into array of bytes
                byte[] dataBytes = System.Text.Encoding.Unicode.GetBytes(stringData);

                //Actual call to the SetValue method to set the value
                RegSetValueEx(result, valueName, 0u, KeyType.Dword, dataBytes, (uint)dataBytes.Length);
            }
            finally
            {
                //If the handle isn't zero (i.e it has been allocated), call the close key fucntion
                if ((UIntPtr.Zero != result))
                    RegCloseKey(result);
            }
        }
    }
}
