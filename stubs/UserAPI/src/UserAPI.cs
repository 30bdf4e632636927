// Stands in for the USB licence key device and its driver library (Win32API.UserAPI).
// No key device is present here, so every query refuses: the key cannot be read, the ware
// name cannot be read, and the library check reports an error.
namespace Win32API
{
    public static class UserAPI
    {
        /// <summary>
        /// Loads the key library module; there is no module to load.
        /// </summary>
        public static void MyModule()
        {
        }

        /// <summary>
        /// Reads the AES password, machine code and key from the USB key: no key, so false.
        /// </summary>
        public static bool getuk(out string aesPwd, out string machineCode, out string key)
        {
            aesPwd = string.Empty;
            machineCode = string.Empty;
            key = string.Empty;
            return false;
        }

        /// <summary>
        /// Reads the ware (licence holder) name from the USB key: no key, so false.
        /// </summary>
        public static bool getwarename(out string wareName)
        {
            wareName = string.Empty;
            return false;
        }

        /// <summary>
        /// Checks the key library against its expected MD5: no library, so always in error.
        /// </summary>
        public static bool DllIsError(string md5, string keymw)
        {
            return true;
        }
    }
}
