/* Stand-in for advapi32.dll's LogonUserW, which 031's WindowsIdentityExtensions.LogOnUser calls (038's password,
   batch-logon and update-server checks, 040's scheduled tasks): Windows' logon service is not here and no sign-in is
   rebuilt, so every logon is refused as one with a wrong user name or password (ERROR_LOGON_FAILURE, read back by
   Marshal.GetLastWin32Error). */
#include <errno.h>
#include <stddef.h>
#include <stdint.h>

int32_t LogonUserW(const void *user, const void *domain, const void *password, uint32_t type, uint32_t provider, void **token)
{
    (void)user;
    (void)domain;
    (void)password;
    (void)type;
    (void)provider;
    *token = NULL;
    errno = 1326; /* ERROR_LOGON_FAILURE */
    return 0;
}
