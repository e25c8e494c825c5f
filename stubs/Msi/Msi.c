/* Stand-in for the two Windows Installer calls (msi.dll) that 040's MsiProduct makes to find the installed product:
   Windows Installer and its product database are not here, so no product is registered with it. */
#define ERROR_UNKNOWN_PRODUCT 1605u
#define ERROR_NO_MORE_ITEMS 259u

unsigned int MsiEnumRelatedProducts(const void *upgradeCode, unsigned int reserved, unsigned int index, void *productCode)
{
    return ERROR_NO_MORE_ITEMS;
}

unsigned int MsiGetProductInfo(const void *product, const void *property, void *value, unsigned int *length)
{
    return ERROR_UNKNOWN_PRODUCT;
}
