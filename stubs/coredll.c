/* Stand-in for the device's system library coredll.dll: the three registry calls that
   PelroRa.RegistryWin imports, in the signatures of its DllImports. It opens no key and
   writes nothing; the device's registry is not rebuilt. */
#include <stdint.h>

int RegOpenKeyEx(uintptr_t hkey, const char *subKey, unsigned int options, unsigned int access, uintptr_t *result)
{
    return 2; /* ERROR_FILE_NOT_FOUND: no key is opened, *result stays zero */
}

int RegSetValueEx(uintptr_t hkey, const char *valueName, unsigned int reserved, unsigned int type, const unsigned char *data, unsigned int size)
{
    return 6; /* ERROR_INVALID_HANDLE: nothing is written */
}

int RegCloseKey(uintptr_t hkey)
{
    return 0;
}
