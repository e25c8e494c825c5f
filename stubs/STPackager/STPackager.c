/* Stand-in for the native packager DLL (STPackager.dll) whose packager object 023's DeploymentPackager drives: the
   real packaging engine can't be had here. CreatePackager hands out no packager and answers E_NOTIMPL, which
   DeploymentPackager raises as a PackagerException; no package is ever built. */
#include <stdint.h>
#include <stddef.h>

#define E_NOTIMPL ((int32_t)0x80004001u)

int32_t CreatePackager(const void *iid, void **packager)
{
    (void)iid;
    if (packager != NULL)
        *packager = NULL;
    return E_NOTIMPL;
}
