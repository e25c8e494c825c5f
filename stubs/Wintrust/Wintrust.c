/* Stand-in for Wintrust.dll's WinVerifyTrust, which 040 calls to check a catalog's Authenticode signature: the
   operating system's trust provider and its certificate stores can't be had here, so no file carries a signature
   that can be verified, and every file is answered TRUST_E_NOSIGNATURE (not signed). */
#include <stdint.h>

int32_t WinVerifyTrust(void *window, void *action, void *data)
{
    (void)window;
    (void)action;
    (void)data;
    return (int32_t)0x800B0100; /* TRUST_E_NOSIGNATURE */
}
