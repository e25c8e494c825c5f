<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for the update server's transform from an update-services package to its update XML: the identity,
     the title and the description of the package. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:smc="http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/SoftwareDistributionPackage.xsd"
    xmlns:upd="http://schemas.microsoft.com/msus/2002/12/Update">
  <xsl:template match="/smc:SoftwareDistributionPackage">
    <upd:Update>
      <upd:UpdateIdentity UpdateID="{@PackageID}" RevisionNumber="{@RevisionNumber}" />
      <upd:Properties UpdateType="Software" PublisherID="{@PublisherID}" CreationDate="{@CreationDate}" IsLocallyPublished="true" />
      <upd:LocalizedPropertiesCollection>
        <upd:LocalizedProperties>
          <upd:Language><xsl:value-of select="smc:Language" /></upd:Language>
          <upd:Title><xsl:value-of select="smc:Title" /></upd:Title>
          <upd:Description><xsl:value-of select="smc:Description" /></upd:Description>
        </upd:LocalizedProperties>
      </upd:LocalizedPropertiesCollection>
    </upd:Update>
  </xsl:template>
</xsl:stylesheet>
