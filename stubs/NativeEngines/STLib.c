/* Stand-in for STLib.dll, the native engine library (encoded-file decoding, Authenticode
   signature checks, cabinet extraction, delta downloads), which cannot be had here. It answers
   plainly: no file is encoded or signed, decoding, cabinet extraction and deltas are not
   supported. Built by NativeEngines.targets as libSTLib.so for Mono's DllImport("STLib.dll"). */
#include <stdint.h>
#include <stddef.h>

#define ERROR_SUCCESS 0u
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
