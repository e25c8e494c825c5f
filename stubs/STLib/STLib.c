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

/* The engine functions that 029 and 024 call: encoded-file decoding, Authenticode signature checks,
   cabinet extraction and delta downloads. No file is encoded or signed here; decoding, cabinet
   extraction and deltas are not supported. */
#include <stddef.h>
#define ERROR_NOT_SUPPORTED 50u
#define ERROR_NOT_FOUND 1168u


uint32_t GetDecodeStream(const uint16_t *filePath, void **outStream) { *outStream = NULL; return ERROR_NOT_SUPPORTED; }
uint32_t GetDecodeStream2(void *inStream, void **outStream) { *outStream = NULL; return ERROR_NOT_SUPPORTED; }
uint32_t GetEncodedFileVersion(const uint16_t *filePath, uint16_t *major, uint16_t *minor, uint16_t *build, uint16_t *revision)
{
    *major = *minor = *build = *revision = 0;
    return ERROR_NOT_FOUND;
}
uint32_t IsFileEncoded(const uint16_t *filePath, int32_t *isEncoded) { *isEncoded = 0; return ERROR_SUCCESS; }
uint32_t IsDigitallySignedBy(const uint16_t *filePath, int32_t signers, int32_t *result) { *result = 0; return ERROR_SUCCESS; }
uint32_t IsDigitallySignedByOneOf(const uint16_t *filePath, size_t signersCount, const uint16_t **signers,
    size_t issuersCount, const uint16_t **issuers, int32_t *result) { *result = 0; return ERROR_SUCCESS; }
uint32_t IsSTCertificate(const void *certificate, int32_t *result) { *result = 0; return ERROR_SUCCESS; }
uint32_t STCabExtract(const uint16_t *cabinetPath, const uint16_t *fileToExtract, const uint16_t *targetDirectory) { return ERROR_NOT_SUPPORTED; }
uint32_t STSelectedDeltaDownloadUris(const uint16_t *coreFileKey, const uint16_t *protectManifestPath, const uint16_t *targetFilePath,
    void **uris, size_t *count, int32_t *designation) { *uris = NULL; *count = 0; *designation = 0; return ERROR_NOT_SUPPORTED; }
uint32_t STDeltaFileSyncToLatestVersion(const uint16_t *coreFileKey, const uint16_t *manifestPath, const uint16_t *targetFilePath,
    const uint16_t *workingDirectoryPath, int32_t *result) { *result = 0; return ERROR_NOT_SUPPORTED; }
