/* Stand-in for the operating system's Windows Installer (msi.dll) functions that 040's MsiProduct calls:
   no installer database here, so no product is related to an upgrade code and none is known. */
#include <stdint.h>

#define ERROR_NO_MORE_ITEMS 259u
#define ERROR_UNKNOWN_PRODUCT 1605u

uint32_t MsiEnumRelatedProducts(const void *upgradeCode, uint32_t reserved, uint32_t index, void *productCode)
{
    return ERROR_NO_MORE_ITEMS;
}

uint32_t MsiGetProductInfo(const void *product, const void *property, void *value, uint32_t *valueLength)
{
    return ERROR_UNKNOWN_PRODUCT;
}
