/* Stand-in for the native Calvavex patch engine (Calvavex.dll: scan, metadata, manifest sync and
   packaging), which can't be had here. Every call answers in the XML form the wrapper reads (root
   element named after the result model, strings UTF-16) with an Error and no data: the calls that take a
   licensing password refuse it, as no licence can be validated here; the others report the engine missing. */
#include <stddef.h>
#include <stdint.h>

#define E_FAIL ((int32_t)0x80004005)
#define LICENCE "the patch engine licence could not be validated"
#define MISSING "the native patch engine is not available on this machine"

static int32_t answer(uint16_t *result, int32_t size, const char *root, const char *error)
{
    const char *parts[] = { "<", root, "><Error>", error, "</Error></", root, ">" };
    int32_t n = 0;
    for (size_t p = 0; p < sizeof(parts) / sizeof(parts[0]); p++)
        for (const char *c = parts[p]; *c != '\0' && n < size - 1; c++)
            result[n++] = (uint16_t)*c;
    if (size > 0)
        result[n] = 0;
    return E_FAIL;
}

int32_t StartPatchScanner(void *catalog, void *password, uint16_t *result, int32_t size, int32_t traceEnabled, void *trace,
    void *security, int32_t securityCount, void *nonSecurity, int32_t nonSecurityCount)
{ return answer(result, size, "ScanResults", LICENCE); }

int32_t ReadManifestFiles(void *manifest, uint16_t *result, int32_t size, void *directory, int32_t level, void *trace)
{ return answer(result, size, "ManifestReadResults", MISSING); }

int32_t CheckComponentSignature(void *id, void *path, void *manifest, uint16_t *result, int32_t size, void *directory, int32_t level, void *trace)
{ return answer(result, size, "ManifestSyncResults", MISSING); }

int32_t GetComponentSyncInfo(void *id, void *path, void *manifest, uint16_t *result, int32_t size, void *directory, int32_t level, void *trace)
{ return answer(result, size, "ManifestSyncResults", MISSING); }

int32_t SynchronizeComponent(void *id, void *path, void *manifest, uint16_t *result, int32_t size, void *directory, int32_t level, void *trace)
{ return answer(result, size, "ManifestSyncResults", MISSING); }

int32_t ReadMetadata(uint16_t *result, int32_t size, int32_t bulletins, int32_t patches, int32_t products, void *catalog, void *password,
    int32_t level, void *trace, void *since)
{ return answer(result, size, "MetadataResults", LICENCE); }

int32_t GetPatchDetails(uint16_t *result, int32_t size, void *catalog, void *password, void *patchId, int32_t level, void *trace)
{ return answer(result, size, "MetadataResults", LICENCE); }

int32_t GetPatchDetailsEx(uint16_t *result, int32_t size, void *catalog, void *password, void *patchIds, int32_t count, int32_t level, void *trace)
{ return answer(result, size, "PatchDetailsResults", LICENCE); }

int32_t GetCatalogReleaseDetails(uint16_t *result, int32_t size, void *catalog, void *password, int32_t level, void *trace)
{ return answer(result, size, "CatalogReleaseDetails", LICENCE); }

int32_t GetCalvavexIdentifier(uint16_t *result, int32_t size, void *productIds, int32_t count, void *catalog, void *password, int32_t level, void *trace)
{ return answer(result, size, "ProductIdentifierDetails", LICENCE); }

int32_t ExecutePackager(uint16_t *result, int32_t size, void *patchId, void *language, void *catalog, void *uri, void *zip, void *handler,
    int32_t level, void *trace, void *deployTrace)
{ return answer(result, size, "PackagingResults", MISSING); }

int32_t ExecutePackagerEx(uint16_t *result, int32_t size, int32_t count, void *patchIds, void *regions, void *catalog, void *uri, void *zip,
    void *handler, int32_t level, void *trace, void *deployTrace)
{ return answer(result, size, "PackagingResults", MISSING); }

int32_t IsPatchSignatureValid(uint16_t *result, int32_t size, void *patchId, void *language, void *file, void *catalog, int32_t level, void *trace)
{ return answer(result, size, "PackagingResults", MISSING); }

int32_t GetDownloadInformation(uint16_t *result, int32_t size, void *patchId, void *region, void *catalog, int32_t level, void *trace)
{ return answer(result, size, "PackagingResults", MISSING); }

int32_t GetDownloadInformationEx(uint16_t *result, int32_t size, int32_t count, void *patchIds, void *regions, void *catalog, int32_t level, void *trace)
{ return answer(result, size, "PackagingResultsEx", MISSING); }

int32_t InitCachedDownloadInformation(uint16_t *result, int32_t size, int32_t count, void *patchIds, void *regions, void *catalog, int32_t level,
    void *trace, void **packager)
{ return answer(result, size, "PackagingResults", MISSING); }

int32_t GetCachedDownloadInformation(uint16_t *result, int32_t size, void *patchId, int32_t level, void *trace, void *packager)
{ return answer(result, size, "PackagingResults", MISSING); }

int32_t ReleasePackager(void *packager) { return 0; }
