/* Stand-in for STMetadataExporter.dll, the native catalog metadata exporter, which cannot be had
   here. Like an exporter whose licence cannot be validated, it refuses to create an exporter.
   Built by STMetadataExporter.Native.csproj. */
#include <stdint.h>
#include <stddef.h>

#define E_ACCESSDENIED 0x80070005u

uint32_t CreateMetadataExporter(const void *iid, void **metadataExporter) { *metadataExporter = NULL; return E_ACCESSDENIED; }
