<?xml version="1.0" encoding="utf-8"?>
<!--version=1.0-->
<!-- Plain view of an event log written by LogManager: one table row per event. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:template match="/Event_Log">
    <html>
      <head><title>Event Log</title></head>
      <body>
        <h1>Event Log</h1>
        <table border="1">
          <tr><th>Date</th><th>Time</th><th>Event</th><th>Details</th></tr>
          <xsl:for-each select="Event">
            <tr>
              <td><xsl:value-of select="@Date"/></td>
              <td><xsl:value-of select="@Time"/></td>
              <td><xsl:value-of select="@Description"/></td>
              <td>
                <xsl:value-of select="text()"/>
                <xsl:for-each select=".//*">
                  <div>
                    <xsl:value-of select="name()"/>
                    <xsl:for-each select="@*"><xsl:text> </xsl:text><xsl:value-of select="name()"/>=<xsl:value-of select="."/></xsl:for-each>
                  </div>
                </xsl:for-each>
              </td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
