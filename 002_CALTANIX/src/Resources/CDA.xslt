<?xml version="1.0" encoding="utf-8"?>
<!-- Renders a ClinicalDocument as HTML: title, patient, visit, table of contents and each section's
     narrative (title and text). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:n1="urn:hl7-org:v3" exclude-result-prefixes="n1">
  <xsl:output method="html" indent="no" encoding="utf-8"/>

  <xsl:template match="/">
    <html>
      <head><title><xsl:value-of select="n1:ClinicalDocument/n1:title"/></title></head>
      <body>
        <xsl:apply-templates select="n1:ClinicalDocument"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="n1:ClinicalDocument">
    <h1><xsl:value-of select="n1:title"/></h1>
    <xsl:variable name="name" select="n1:recordTarget/n1:patientRole/n1:patient/n1:name"/>
    <span>Patient: <xsl:value-of select="$name/n1:family"/>, <xsl:value-of select="$name/n1:given"/> (<xsl:value-of select="n1:recordTarget/n1:patientRole/n1:id/@extension"/>)</span><br/>
    <xsl:variable name="visit" select="n1:componentOf/n1:encompassingEncounter/n1:effectiveTime/@value"/>
    <span>Visit Date: <xsl:if test="$visit"><xsl:value-of select="concat(substring($visit, 5, 2), '/', substring($visit, 7, 2), '/', substring($visit, 1, 4))"/></xsl:if></span><br/>
    <a name="toc"/>
    <ul>
      <xsl:for-each select="n1:component/n1:structuredBody/n1:component/n1:section">
        <li><a href="#{generate-id(.)}"><xsl:value-of select="n1:title"/></a></li>
      </xsl:for-each>
    </ul>
    <xsl:for-each select="n1:component/n1:structuredBody/n1:component/n1:section">
      <h3><a name="{generate-id(.)}" href="#toc"><xsl:value-of select="n1:title"/></a></h3>
      <xsl:apply-templates select="n1:text"/>
    </xsl:for-each>
  </xsl:template>

  <xsl:template match="n1:text">
    <div><xsl:apply-templates/></div>
  </xsl:template>

  <xsl:template match="n1:content">
    <xsl:choose>
      <xsl:when test="contains(@styleCode, 'Bold') and contains(@styleCode, 'Italics')"><b><i><xsl:apply-templates/></i></b></xsl:when>
      <xsl:when test="contains(@styleCode, 'Bold')"><b><xsl:apply-templates/></b></xsl:when>
      <xsl:when test="contains(@styleCode, 'Italics')"><i><xsl:apply-templates/></i></xsl:when>
      <xsl:otherwise><span><xsl:apply-templates/></span></xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template match="n1:paragraph"><p><xsl:apply-templates/></p></xsl:template>
  <xsl:template match="n1:list"><ul><xsl:apply-templates select="n1:item"/></ul></xsl:template>
  <xsl:template match="n1:item"><li><xsl:apply-templates/></li></xsl:template>
  <xsl:template match="n1:br"><br/></xsl:template>
  <xsl:template match="n1:table"><table border="1"><xsl:apply-templates/></table></xsl:template>
  <xsl:template match="n1:caption|n1:thead|n1:tbody|n1:tr|n1:th|n1:td">
    <xsl:element name="{local-name()}"><xsl:apply-templates/></xsl:element>
  </xsl:template>
</xsl:stylesheet>
