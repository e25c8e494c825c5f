/* Stand-in for secur32.dll's GetUserNameExW, which 031's EnvironmentExtensions.GetUserName calls (041's console
   migration, 036's run on behalf of a user): the user this program runs as, from the user database, is an account
   of this machine (its host name up to the first dot, as Mono's Environment.MachineName), which is in no domain:
   NameSamCompatible is MACHINE\user and NameUserPrincipal user@MACHINE, as the directory stand-in names them; other
   forms are not mapped (ERROR_NONE_MAPPED). A short buffer gets the size needed (ERROR_MORE_DATA). */
#include <errno.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#define NAME_SAM_COMPATIBLE 2
#define NAME_USER_PRINCIPAL 8

int32_t GetUserNameExW(int32_t format, uint16_t *buffer, uint32_t *size)
{
    char host[256] = "", name[600];
    struct passwd *user = getpwuid(geteuid());
    if (user == NULL || (format != NAME_SAM_COMPATIBLE && format != NAME_USER_PRINCIPAL))
    {
        errno = 1332; /* ERROR_NONE_MAPPED */
        return 0;
    }
    gethostname(host, sizeof host - 1);
    host[strcspn(host, ".")] = '\0';
    int length = format == NAME_SAM_COMPATIBLE ? snprintf(name, sizeof name, "%s\\%s", host, user->pw_name)
                                               : snprintf(name, sizeof name, "%s@%s", user->pw_name, host);
    if (buffer == NULL || *size <= (uint32_t)length)
    {
        *size = (uint32_t)length + 1;
        errno = 234; /* ERROR_MORE_DATA */
        return 0;
    }
    for (int i = 0; i <= length; i++)
        buffer[i] = (unsigned char)name[i];
    *size = (uint32_t)length;
    return 1;
}
