/* Stand-in for the native STLib.dll licensing functions that 017 calls (the real library can't be had here).
   STLicenseCalculateMachineId derives a 16-byte machine id from /etc/machine-id and the host name (FNV-1a)
   and a 4-byte checksum of that id; STLicenseValidateLicense has no validation key and refuses every licence. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define ERROR_SUCCESS 0u
#define ERROR_NOT_ENOUGH_MEMORY 8u
#define ERROR_INVALID_DATA 13u

static uint32_t fnv1a(const unsigned char *data, size_t length, uint32_t hash)
{
    for (size_t i = 0; i < length; i++)
    {
        hash ^= data[i];
        hash *= 16777619u;
    }
    return hash;
}

uint32_t STLicenseCalculateMachineId(void **machineId, size_t *machineIdSize, void **checksum, size_t *checksumSize)
{
    char source[512] = { 0 };
    size_t length = 0;
    FILE *file = fopen("/etc/machine-id", "r");
    if (file != NULL)
    {
        length = fread(source, 1, 256, file);
        fclose(file);
    }
    gethostname(source + length, sizeof(source) - length - 1);
    length = strlen(source);

    unsigned char *id = malloc(16);
    unsigned char *sum = malloc(4);
    if (id == NULL || sum == NULL)
    {
        free(id);
        free(sum);
        return ERROR_NOT_ENOUGH_MEMORY;
    }

    for (uint32_t part = 0; part < 4; part++)
    {
        uint32_t hash = fnv1a((const unsigned char *)source, length, 2166136261u + part);
        memcpy(id + 4 * part, &hash, 4);
    }
    uint32_t idHash = fnv1a(id, 16, 2166136261u);
    memcpy(sum, &idHash, 4);

    *machineId = id;
    *machineIdSize = 16;
    *checksum = sum;
    *checksumSize = 4;
    return ERROR_SUCCESS;
}

uint32_t STLicenseValidateLicense(const void *licenseData, size_t licenseDataSize, const void *validationKey,
    size_t validationKeySize, const uint16_t *activationKey)
{
    (void)licenseData; (void)licenseDataSize; (void)validationKey; (void)validationKeySize; (void)activationKey;
    return ERROR_INVALID_DATA;
}
