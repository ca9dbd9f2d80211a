/*
 * Turns an XML event log into either an HTML file, through an XSLT stylesheet, or an A4 PDF fault
 * report built with iTextSharp. For the PDF, XML2PDF loads the log once and reads VIN and ECU from
 * the Event elements whose Description attribute matches. It then fills the document in a fixed
 * order: a header table, the DTC list, one table per environmental-condition DTC, and one table
 * per freeze-frame DTC. After the PDF is written, the source XML is either renamed to .log or
 * deleted. Every table comes from TableNew, so the tables share the same relative column widths.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Brinetra.TwoG.Logging
{
  public class LogConv
    {

        /// <summary>
        /// Writes the HTML beside the log, with the log's name and an .html extension.
        /// </summary>
        public void XML2HTML(string sXMLfile, string XSLTFullName, bool bDeleteUponComplete)
        {
            // XslCompiledTransform reads the XML from its path and writes beside it:
            // ChangeExtension replaces only the last extension, so "run.xml" becomes "run.html".
            // The delete step is only reached after Transform returns, so if the transform throws,
            // the XML is kept.
            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(XSLTFullName);
            xslt.Transform(sXMLfile, Path.ChangeExtension(sXMLfile, ".html"));
            if (bDeleteUponComplete)
            {
                DeleteFile(sXMLfile);
            }
        }

        public void HTML2PDF(string sHTMLFile, string sTitle, string sPara1, bool bDeleteUponComplete)
        {
        }

        private void DeleteFile(string sFile)
        {
            if (File.Exists(sFile))
            {
                File.Delete(sFile);
            }
        }
        public void XML2PDF(string sXMLFile, string sTitle, bool bLogSaveXMLFile)
        {
            // With an empty path no PDF is built, but the rename-or-delete step below still runs.
            if (sXMLFile.Length > 0)
            {
                XmlDocument XMLDoc = new XmlDocument();
                // With a null resolver, external DTDs and entities named in the log are not
                // fetched while loading.
                XMLDoc.XmlResolver = null;
                XmlDeclaration xmldecl = XMLDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                XMLDoc.Load(sXMLFile);
       
                XmlNodeList XMLEvents = XMLDoc.SelectNodes("/Event_Log/Event");
                // Each value is the inner text of the first Event whose Description is "VIN" or
                // "ECU", or an empty string when there is none.
                string sVIN = VINFromLog(XMLEvents);
                string sECU = ECUFromLog(XMLEvents);
                // Every ".xml" in the path is removed before the suffix is added; for example
                // "run.xml" with ECU "A1" gives "run-ECUA1.pdf", and with no ECU it gives
                // "run-ECU.pdf". FileMode.Create overwrites an existing file of that name.
                string newFile = sXMLFile.Replace(".xml", "") + "-ECU" + sECU + ".pdf";

                // The A4 page has margins of 40 points left and right, 85 points at the top and 50
                // points at the bottom.
                Document doc = new Document(PageSize.A4, 40, 40, 85, 50);
                FileStream filestream = new FileStream(newFile, System.IO.FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, filestream);
                TwoColumnHeaderFooter Event = new TwoColumnHeaderFooter();
                // The page event must be attached before doc.Open so that it is active from the
                // first page. Setting Title, HeaderFont and VIN afterwards still works because the
                // writer holds this same object.
                writer.PageEvent = Event;
                Event.Title = "Vehicle Fault Report";
                Event.HeaderFont = FontFactory.GetFont("Courier-Bold", 10, Font.BOLD);
                Event.VIN = sVIN;

                // The finally block makes sure the document is closed even when one of the
                // sections throws part way through.
                try
                {
                    doc.Open();
                    // XMLEvents is reused for every section, so each section re-selects the node
                    // set it needs.
                    XMLEvents = XMLDoc.SelectNodes("/Event_Log/Event");
                    PDFAddHeader(doc, XMLEvents, sTitle, sVIN);
                    XMLEvents = XMLDoc.SelectNodes("/Event_Log/Event/DTCs/DTC");
                    // The CMid column is always off here. The FMI column is shown only when HasFMI
                    // finds a long enough FMI value.
                    PDFAddDTCs(doc, XMLEvents, false, HasFMI(XMLDoc));
                    XMLEvents = XMLDoc.SelectNodes("/Event_Log/Event/Envs/EnvDTC");
                    PDFAddEnviron(doc, XMLEvents);
                    XMLEvents = XMLDoc.SelectNodes("/Event_Log/Event/FREEZEFRAMEDTCS/FreezeFrameDTC");
                    PDFAddFreeze(doc, XMLEvents);
                }
                finally
                {
                    doc.Close();
                }
            }
            // Keeping the log renames it, for example "run.xml" to "run.log"; File.Move throws if
            // that target already exists.
            if (bLogSaveXMLFile)
            {
                string sFileOld = Path.ChangeExtension(sXMLFile, ".log");
                File.Move(sXMLFile, sFileOld);
            }
            else
            {
                DeleteFile(sXMLFile);
            }
        }

        private bool HasFMI(XmlDocument XMLDoc)
        {
            bool HasFMI = false;
            // SelectSingleNode returns only the first DTC's FMI attribute in document order. That
            // value must be longer than three characters, so "FMI" or "12" gives false and "FMI 3"
            // gives true.
            XmlNode xmlnd=XMLDoc.SelectSingleNode("/Event_Log/Event/DTCs/DTC/@FMI");

            if (xmlnd != null)
            {
                string sFMI = xmlnd.Value;
                if (!string.IsNullOrEmpty(sFMI) && sFMI.Length > "FMI".Length)
                {
                    HasFMI = true;
                }
                
            }
            
            return HasFMI;
        }

        private string VINFromLog(XmlNodeList XMLEvents)
        {
            string sVIN=string.Empty;
            XmlNode xmlnd=NodeFindByDescription(XMLEvents, "VIN");
            if (xmlnd != null)
            {
                sVIN = xmlnd.InnerText;
            }

            return sVIN;
        }

        private string ECUFromLog(XmlNodeList XMLEvents)
        {
            string sECU = string.Empty;
            XmlNode xmlnd = NodeFindByDescription(XMLEvents, "ECU");
            if (xmlnd != null)
            {
                sECU = xmlnd.InnerText;
            }

            return sECU;
        }

        private void PDFAddHeader(Document Doc, XmlNodeList XMLEvents, string sDate,string sVIN)
        {
            string sECU=string.Empty;
            XmlNode xmlnd = NodeFindByDescription(XMLEvents, "ECU");
            if (xmlnd != null)
            {
                sECU = xmlnd.InnerText;
            }
            // The title passed in from XML2PDF goes into the LOG DATE row. The log must hold at
            // least one Event, because XMLEvents[0] is null for an empty list and its ParentNode
            // access would then throw.
            PdfPTable table = TableNew(2);
            TableAddRow(table, "VIN", sVIN); 
            TableAddRow(table, "ECU", sECU); 
            TableAddRow(table, "LOG DATE", sDate);
            // The "//" query searches the whole document from its root, so every Title event in
            // the log is found, whatever node it starts from.
            foreach (XmlNode ndRow in NodesSelectTitles(XMLEvents[0].ParentNode))
            {
                foreach (XmlNode ndCol in ndRow.ChildNodes)
                {
                    // Label and value are taken by position, as the first and second attributes in
                    // the order written in the XML, so each child needs at least two attributes.
                    TableAddRow(table, ndCol.Attributes[0].Value, ndCol.Attributes[1].Value);
                }
            }
            Doc.Add(table);
            Doc.Add(new Paragraph(" "));
        }


        private void PDFAddDTCs(Document Doc, XmlNodeList XMLEvents, bool bCMShow, bool bFMIShow)
        {
            Doc.Add(new Paragraph("DTC List"));
            Doc.Add(new Paragraph(" "));
            // The column count runs from two to four. For example, FMI on and CMid off gives three
            // columns, Code1, FMI and Description, which TableNew sizes as 5:5:15.
            int iColumns=2;

            if (bCMShow)
                iColumns++;

            if (bFMIShow)
                iColumns++;

            PdfPTable table = TableNew(iColumns);
            foreach (XmlNode ndRow in XMLEvents)
            {
                // PdfPTable fills its cells row by row, so each DTC must add exactly iColumns
                // cells, in the same order as the columns.
                table.AddCell(ndAttribute(ndRow, "Code1"));

                if (bCMShow)
                    table.AddCell(ndAttribute(ndRow, "CMid"));

                if (bFMIShow)
                    table.AddCell(ndAttribute(ndRow, "FMI"));

                table.AddCell(ndAttribute(ndRow, "Description"));
            }
            Doc.Add(table);
            Doc.Add(new Paragraph(" "));
        }

        private void PDFAddEnviron(Document Doc, XmlNodeList XMLEvents)
        {
            Doc.Add(new Paragraph("DTC With Environmental Conditions"));
            Doc.Add(new Paragraph(" "));
            foreach (XmlNode ndRow in XMLEvents)
            {
                
                PdfPTable table = TableNew(3);
                TableAddSpanRow(table, 3, ndAttribute(ndRow, "Code1") + ":  " + ndAttribute(ndRow, "Description"));
                // The flag writes the Item/First/Last heading only before the first child row.
                // When the DTC has no children, a single spanning placeholder row is written
                // instead.
                bool bNullTable = true;
                foreach (XmlNode ndCol in ndRow.ChildNodes)
                {
                    if (bNullTable)
                    {
                        TableAddRow(table, "Item", "First", "Last");
                    }
                    bNullTable = false;
                    
                    TableAddRow(table, ndAttribute(ndCol, "Item"), ndAttribute(ndCol, "First"), ndAttribute(ndCol, "Last"));

                }
                if (bNullTable)
                {
                    TableAddSpanRow(table, 3, "No environmental conditions");
                    
                }
                Doc.Add(table);
                Doc.Add(new Paragraph(" "));
            }
        }

        private void PDFAddFreeze(Document Doc, XmlNodeList XMLEvents)
        {
            Doc.Add(new Paragraph("DTC With Freeze frame"));
            Doc.Add(new Paragraph(" "));
            foreach (XmlNode ndRow in XMLEvents)
            {

                // The freeze-frame tables follow the same pattern as the environmental ones, with
                // two columns, Item and Data.
                PdfPTable table = TableNew(2);
                TableAddSpanRow(table, 2, ndAttribute(ndRow, "Code1") + ":  " + ndAttribute(ndRow, "Description"));
                bool bNullTable = true;
                foreach (XmlNode ndCol in ndRow.ChildNodes)
                {
                    if (bNullTable)
                    {
                        TableAddRow(table, "Item", "Data");
                    }
                    bNullTable = false;

                    TableAddRow(table, ndAttribute(ndCol, "Item"), ndAttribute(ndCol, "Data"));

                }
                if (bNullTable)
                {
                    TableAddSpanRow(table, 2, "No freeze frame");

                }
                Doc.Add(table);
                Doc.Add(new Paragraph(" "));
            }
        }

        private string ndAttribute(XmlNode nd, string sAttrib)
        {
            XmlAttribute xmla = nd.Attributes[sAttrib];
            // A missing attribute yields a single space rather than an empty string.
            string sDesc = xmla != null ? xmla.Value : " ";
            if (xmla != null)
            {
                // Replaces the text "Â°C" with "°C" and the entity text "&#47;" with a slash
                // before display.
                sDesc = sDesc.Replace("Â°C", "°C");
                sDesc = sDesc.Replace("&#47;", "/");
            }
            else
            {
                sDesc = " ";
            }
            return sDesc;
        }

        private XmlNode NodeFindByDescription(XmlNodeList XMLEvents, string sDescription)
        {
            XmlNode xmlnd = null;
            foreach (XmlNode ndRow in XMLEvents)
            {
                // Returns the first node in list order whose Description matches, or null when
                // none matches or the list is empty. Every node in the list must carry a
                // Description attribute, because GetNamedItem returns null otherwise.
                if (ndRow.Attributes.GetNamedItem("Description").Value == sDescription)
                {
                    xmlnd = ndRow;
                    break;
                }
             }
            return xmlnd;
        }

        private XmlNodeList NodesSelectTitles(XmlNode p_XML)
        {
            XmlNodeList xmlnl = p_XML.SelectNodes("//Event[@Description='Title']");
            return xmlnl;
        }

        private void TableAddRow(PdfPTable table, string C1, string C2)
        {
            table.AddCell(C1);
            table.AddCell(C2);
        }

        private void TableAddRow(PdfPTable table, string C1, string C2, string C3)
        {
            table.AddCell(C1);
            table.AddCell(C2);
            table.AddCell(C3);
        }

        private void TableAddSpanRow(PdfPTable table, int iRows2Span, string sText)
        {
            PdfPCell cell = new PdfPCell(new Phrase(sText));
            // The count passed in is used as a column span, so the cell stretches across that many
            // columns of a single row.
            cell.Colspan = iRows2Span;
            table.AddCell(cell);
        }

        private PdfPTable TableNew(int iCols)
        {
            PdfPTable table = new PdfPTable(iCols);
            // SetWidths takes relative widths: two columns are split 5:15 (25% and 75%), and any
            // other count uses 5:5:15 (20%, 20%, 60%).
            table.SetWidths(2==iCols ? new int[]{5,15} : new int[]{5, 5, 15});
            return table;
        }
   }
}
