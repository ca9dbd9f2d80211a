/*
 * Builds a one-page A4 PDF "Issue Report" from a ReportRecord using the Gios.Pdf library.
 * GenerateReport drives the sequence: InitializeDataSources creates four two-column string
 * DataTables, PopulateReportView fills them with label/value rows from the record, and SavePDF
 * lays them out as four titled tables and writes the file. The four tables are instance fields
 * shared by these steps, so their contents persist from population until SavePDF clears them.
 * Failures come back as an Error object rather than an exception, and null means success.
 */
using System;
using System.Data;
using Gios.Pdf;
using System.Drawing;
using System.IO;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.CommonControls
{
    /// <summary>
    /// Executing Issue report manager functionality
    /// </summary>
    public class ReportPrintManager
    {
        #region Singleton Implementation

        /// <summary>
        /// Created lazily by the Instance getter on first access and kept for the process lifetime.
        /// </summary>
        private static ReportPrintManager instance = null;
        private static readonly object padlock = new object();

        /// <summary>
        /// Getter for this singleton object
        /// </summary>
        public static ReportPrintManager Instance
        {
            get
            {
                // Every read takes the lock, not just the first, so two threads racing on first
                // access cannot both construct an instance.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new ReportPrintManager();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ReportPrintManager()
        {
        }

        #endregion


        #region Private Variables

        /// <summary>
        /// Used as a column name when the tables are built and as the row key when they are filled,
        /// so both steps must see the same value.
        /// </summary>
        private String itemTitle = "Item";
        private String detailTitle = "Detail";
        /// <summary>
        /// The four tables hold one section of the report each, in page order; they are rebuilt by
        /// InitializeDataSources on every GenerateReport call.
        /// </summary>
        private DataTable _dealerDetailsTable;
        private DataTable _vehicleDetailsTable;
        private DataTable _issueDetailsTable;
        private DataTable _issueDescriptionTable;
        #endregion


        #region Public Functions

        /// <summary>
        /// This function generates a report based on the data passed
        /// </summary>
        public Error GenerateReport(String directory, String filename, String logoPath, ReportRecord record)
        {
            // Errors are returned rather than thrown; each step runs only while this is still
            // null.
            Error retVal = null;


            // Initializing Data sources
            if (retVal == null)
            {
                // Recreating the tables here means rows or column state left over from an earlier
                // call never reach this report.
                InitializeDataSources();
                
                // Report
                retVal = PopulateReportView(record);
                

                // A non-null result from population, such as a null record, skips SavePDF
                // entirely, so no file is written.
                if (retVal == null)
                {
                    String title = "Issue Report";
                    DateTime dateTime = DateTime.Now;
                    // The timestamp printed under the title is in UTC, formatted by
                    // DateTime.ToString in the current culture, so its layout varies with the
                    // machine's regional settings.
                    dateTime = dateTime.ToUniversalTime();
                    retVal = SavePDF(title, dateTime.ToString(), filename, directory, logoPath);
                }
            }
            return retVal;
        }
       
       
        #endregion

        #region Data  Table Manipulate 

        /// <summary>
        /// Clear data and setup columns to the default column names
        /// </summary>
        private void SetupReportView()
        {
           // Dereferences all four table fields, so it must run only after InitializeDataSources
           // has created them.
           _dealerDetailsTable.Clear();
           // Restores the column names PopulateReportView indexes by; a renamed column would make
           // its row assignments fail.
           _dealerDetailsTable.Columns[0].ColumnName = itemTitle;
           _dealerDetailsTable.Columns[1].ColumnName = detailTitle;

           _vehicleDetailsTable.Clear();
           _vehicleDetailsTable.Columns[0].ColumnName = itemTitle;
           _vehicleDetailsTable.Columns[1].ColumnName = detailTitle;

           _issueDetailsTable.Clear();
           _issueDetailsTable.Columns[0].ColumnName = itemTitle;
           _issueDetailsTable.Columns[1].ColumnName = detailTitle;

           _issueDescriptionTable.Clear();
           _issueDescriptionTable.Columns[0].ColumnName = itemTitle;
           _issueDescriptionTable.Columns[1].ColumnName = detailTitle;
        }

        
        /// <summary>
        /// This function initializes all the views
        /// </summary>
        private void InitializeDataSources()
        {
            // Dealer Details
            _dealerDetailsTable = new DataTable("DealerDetailsTable");
            // One DataColumn variable is reused for all eight columns; each is newly constructed
            // before being added, so no column object belongs to two tables.
            DataColumn column;
            // Create new DataColumn then set properties.
            column = new DataColumn();
            // Every column is a non-unique string column, so repeated labels or values in a table
            // are allowed.
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = this.itemTitle;
            column.ReadOnly = true;
            column.Unique = false;
            _dealerDetailsTable.Columns.Add(column);

            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = this.detailTitle;
            column.ReadOnly = true;
            column.Unique = false;
            _dealerDetailsTable.Columns.Add(column);



            // Vehicle details
            _vehicleDetailsTable = new DataTable("VehicleDetailsTable");
        
            // Create first column.
            column = new DataColumn();
            // Same two-column layout as the dealer table; the names must match itemTitle and
            // detailTitle for PopulateReportView to find them.
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = this.itemTitle;
            column.ReadOnly = true;
            column.Unique = false;
            _vehicleDetailsTable.Columns.Add(column);

            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = this.detailTitle;
            column.ReadOnly = true;
            column.Unique = false;
            _vehicleDetailsTable.Columns.Add(column);
            



            // Issue details
            _issueDetailsTable = new DataTable("IssueDetailsTable");

            // Create first column.
            column = new DataColumn();
            // The issue details table gets the same label/value column pair.
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = this.itemTitle;
            column.ReadOnly = true;
            column.Unique = false;
            _issueDetailsTable.Columns.Add(column);

            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = this.detailTitle;
            column.ReadOnly = true;
            column.Unique = false;
            _issueDetailsTable.Columns.Add(column);

            // Issue description
            _issueDescriptionTable = new DataTable("IssueDesctriptionTable");

            // Create first column.
            column = new DataColumn();
            // The description table shares the layout even though it receives a single row.
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = this.itemTitle;
            column.ReadOnly = true;
            column.Unique = false;
            _issueDescriptionTable.Columns.Add(column);

            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = this.detailTitle;
            column.ReadOnly = true;
            column.Unique = false;
            _issueDescriptionTable.Columns.Add(column);
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// This function builds the PDF document from the report data and saves it to the specified path
        /// </summary>
        /// <param name="savePath">Directory to save to</param>
        /// <returns>returns null on success, error object on failure</returns>
        private Error SavePDF(String title, String systemData, String fileName, String savePath, String logoPath)
        {
            // Stays null on success; the catch block below replaces it with an Error carrying the
            // caught exception.
            Error retVal = null;
            try
            {
                // -------------------------------------------------------------
                // PDF Document.
                // -------------------------------------------------------------
                PdfDocument pdfDoc = new PdfDocument(PdfDocumentFormat.A4);
                
                // -------------------------------------------------------------
                // Fonts.
                // -------------------------------------------------------------
                Font tableFont = new Font("Calibri", 9f, FontStyle.Regular);
                // Created alongside the regular font but not passed to any table below.
                Font tableBoldFont = new Font("Calibri", 9f, FontStyle.Bold);

                // -------------------------------------------------------------
                // Table.
                // -------------------------------------------------------------
                PdfTable table1 = pdfDoc.NewTable(tableFont, _dealerDetailsTable.Rows.Count, 2, 4d);
                // Each PDF table is sized from its DataTable's current row count, so population
                // must finish before this point; for example the issue details table yields six
                // rows and the description table one.
                table1.ImportDataTable(_dealerDetailsTable);
                // Every table uses the same styling: white-on-navy headers, black grid borders,
                // and a light-blue first column that sets the label column apart from the values.
                table1.HeadersRow.SetColors(Color.White, Color.Navy);
                table1.SetColors(Color.Black, Color.White, Color.Gainsboro);
                table1.SetBorders(Color.Black, 1, BorderType.CompleteGrid);
                table1.Columns[0].SetBackgroundColor(Color.LightCyan, Color.LightBlue);

                // Splits each table's width 30:70 between the label and value columns, with labels
                // right-aligned and values left-aligned.
                table1.SetColumnsWidth(new int[] { 30, 70 });
                table1.SetContentAlignment(ContentAlignment.MiddleCenter);
                table1.Columns[0].SetContentAlignment(ContentAlignment.MiddleRight);
                table1.Columns[1].SetContentAlignment(ContentAlignment.MiddleLeft);


                // -------------------------------------------------------------
                // Table.
                // -------------------------------------------------------------
                PdfTable table2 = pdfDoc.NewTable(tableFont, _vehicleDetailsTable.Rows.Count, 2, 4d);
                // Styled identically to the dealer table so the sections look uniform.
                table2.ImportDataTable(_vehicleDetailsTable);
                table2.HeadersRow.SetColors(Color.White, Color.Navy);
                table2.SetColors(Color.Black, Color.White, Color.Gainsboro);
                table2.SetBorders(Color.Black, 1, BorderType.CompleteGrid);
                table2.Columns[0].SetBackgroundColor(Color.LightCyan, Color.LightBlue);

                table2.SetColumnsWidth(new int[] { 30, 70 });
                table2.SetContentAlignment(ContentAlignment.MiddleCenter);
                table2.Columns[0].SetContentAlignment(ContentAlignment.MiddleRight);
                table2.Columns[1].SetContentAlignment(ContentAlignment.MiddleLeft);


                // -------------------------------------------------------------
                // Table.
                // -------------------------------------------------------------
                PdfTable table3 = pdfDoc.NewTable(tableFont, _issueDetailsTable.Rows.Count, 2, 4d);
                // Same styling as the tables above.
                table3.ImportDataTable(_issueDetailsTable);
                table3.HeadersRow.SetColors(Color.White, Color.Navy);
                table3.SetColors(Color.Black, Color.White, Color.Gainsboro);
                table3.SetBorders(Color.Black, 1, BorderType.CompleteGrid);
                table3.Columns[0].SetBackgroundColor(Color.LightCyan, Color.LightBlue);

                table3.SetColumnsWidth(new int[] { 30, 70 });
                table3.SetContentAlignment(ContentAlignment.MiddleCenter);
                table3.Columns[0].SetContentAlignment(ContentAlignment.MiddleRight);
                table3.Columns[1].SetContentAlignment(ContentAlignment.MiddleLeft);


                // -------------------------------------------------------------
                // Table.
                // -------------------------------------------------------------
                PdfTable table4 = pdfDoc.NewTable(tableFont, this._issueDescriptionTable.Rows.Count, 2, 4d);
                // Same styling; the area given to this table below is the tallest, since the
                // description text may be long.
                table4.ImportDataTable(_issueDescriptionTable);
                table4.HeadersRow.SetColors(Color.White, Color.Navy);
                table4.SetColors(Color.Black, Color.White, Color.Gainsboro);
                table4.SetBorders(Color.Black, 1, BorderType.CompleteGrid);
                table4.Columns[0].SetBackgroundColor(Color.LightCyan, Color.LightBlue);

                table4.SetColumnsWidth(new int[] { 30, 70 });
                table4.SetContentAlignment(ContentAlignment.MiddleCenter);
                table4.Columns[0].SetContentAlignment(ContentAlignment.MiddleRight);
                table4.Columns[1].SetContentAlignment(ContentAlignment.MiddleLeft);

                // -------------------------------------------------------------
                // Title line.
                // -------------------------------------------------------------
                PdfTextArea title1 = new PdfTextArea(new Font("Arial", 20, FontStyle.Bold), Color.Black, new PdfArea(pdfDoc, 50, 20, 200, 20), ContentAlignment.MiddleLeft, title);
                // Positions are absolute page coordinates: the title sits at y=20 and this UTC
                // timestamp line directly below it at y=40.
                PdfTextArea systemData1 = new PdfTextArea(new Font("Arial", 14, FontStyle.Regular), Color.Black, new PdfArea(pdfDoc, 50, 40, 200, 20), ContentAlignment.TopLeft, systemData);
                // Each section heading is placed right where the previous table area ends. For
                // example the dealer table spans y=110 to 210 (110+100), and the vehicle heading
                // starts at 210. Changing one area's height means shifting every heading and area
                // below it.
                PdfTextArea ss1 = new PdfTextArea(new Font("Arial", 14, FontStyle.Regular), Color.Black, new PdfArea(pdfDoc, 50, 90, 200, 20), ContentAlignment.TopLeft, "Dealer Details");
                // Each table is clipped to a 500-wide area starting at x=50.
                PdfTablePage table1Page = table1.CreateTablePage(new PdfArea(pdfDoc, 50, 110, 500, 100));

                PdfTextArea ss2 = new PdfTextArea(new Font("Arial", 14, FontStyle.Regular), Color.Black, new PdfArea(pdfDoc, 50, 210, 200, 20), ContentAlignment.TopLeft, "Vehicle Details");
                PdfTablePage table2Page = table2.CreateTablePage(new PdfArea(pdfDoc, 50, 230, 500, 110));

                PdfTextArea ss3 = new PdfTextArea(new Font("Arial", 14, FontStyle.Regular), Color.Black, new PdfArea(pdfDoc, 50, 340, 200, 20), ContentAlignment.TopLeft, "Issue Details");
                // The issue table area runs from 360 to 510, where the description heading begins.
                PdfTablePage table3Page = table3.CreateTablePage(new PdfArea(pdfDoc, 50, 360, 500, 150));

                PdfTextArea ss4 = new PdfTextArea(new Font("Arial", 14, FontStyle.Regular), Color.Black, new PdfArea(pdfDoc, 50, 510, 200, 20), ContentAlignment.TopLeft, "Issue Description");
                PdfTablePage table4Page = table4.CreateTablePage(new PdfArea(pdfDoc, 50, 530, 500, 400));

                // -------------------------------------------------------------
                // Page 1.
                // -------------------------------------------------------------
                PdfPage page1 = pdfDoc.NewPage();
                // File.Exists returns false for a null, empty or missing path, so the report is
                // still produced, just without a logo.
                if (File.Exists(logoPath))
                {
                    PdfImage image = pdfDoc.NewImage(logoPath);
                    // The logo is drawn at x=400, y=30, to the right of the title block.
                    page1.Add(image, 400d, 30d, 300d);
                }
                page1.Add(title1);
                page1.Add(systemData1);

                page1.Add(ss1);
                page1.Add(table1Page);
                page1.Add(ss2);
                page1.Add(table2Page);
                page1.Add(ss3);
                page1.Add(table3Page);
                page1.Add(ss4);
                page1.Add(table4Page);
                // Commits the page, with every element added above, to the document; elements
                // added after this call would not appear.
                page1.SaveToDocument();

                // -------------------------------------------------------------
                // Save PDF document.
                // -------------------------------------------------------------
                String savingPath = String.Format(@"{0}\{1}", savePath, fileName);
                pdfDoc.SaveToFile(savingPath);
            }
            catch (Exception exc)
            {
                // Any failure while building or writing, including an unwritable path, is reported
                // as a Minor error instead of propagating to the caller.
                retVal = new Error(exc, ErrorLevel.Minor, ErrorNumberType.ExceptionInPopulatingReportData, "Exception in saving report.", string.Empty);
            }
            finally
            {
                // Runs on success and on failure, so the filled rows never carry over into the
                // next report from this instance.
                _dealerDetailsTable.Clear();
                _vehicleDetailsTable.Clear();
                _issueDetailsTable.Clear();
                _issueDescriptionTable.Clear();
            }

            return retVal;
        }

        /// <summary>
        /// This function converts each column name and its data into reporting format
        /// </summary>
        /// <param name="record">Record holding the report data</param>
        /// <returns>returns null on success, error object on failure</returns>
        private Error PopulateReportView(ReportRecord record)
        {
            Error retVal = null;

            // Empties the tables before filling them, so repeated calls on the same tables do not
            // accumulate rows.
            _dealerDetailsTable.Clear();
            _vehicleDetailsTable.Clear();
            _issueDetailsTable.Clear();
            _issueDescriptionTable.Clear();

            try
            {
                if (record == null)
                {
                    // A null record produces an error with no exception attached, and
                    // GenerateReport then skips saving.
                    retVal = new Error(null, ErrorLevel.Minor, ErrorNumberType.DataConfigurationMissingErrorNo, "No data to populate issue report with.", "");
                }
                else
                {
                    //Add row To Table 1
                    DataRow row = this._dealerDetailsTable.NewRow();
                    row[itemTitle] = "Dealer Name";
                    row[detailTitle] = record._dealerName;
                    this._dealerDetailsTable.Rows.Add(row);

                    row = this._dealerDetailsTable.NewRow();
                    row[itemTitle] = "Dealer Address";
                    row[detailTitle] = record._dealerAddress;
                    this._dealerDetailsTable.Rows.Add(row);

                    row = this._dealerDetailsTable.NewRow();
                    row[itemTitle] = "Dealer Phone";
                    row[detailTitle] = record._dealerPhone;
                    this._dealerDetailsTable.Rows.Add(row);

                    row = this._dealerDetailsTable.NewRow();
                    row[itemTitle] = "Dealer Email";
                    row[detailTitle] = record._dealerEmail;
                    this._dealerDetailsTable.Rows.Add(row);


                    //Add row To Table 2
                    row = this._vehicleDetailsTable.NewRow();
                    row[itemTitle] = "Vehicle VIN";
                    row[detailTitle] = record._vin;
                    this._vehicleDetailsTable.Rows.Add(row);

                    row = this._vehicleDetailsTable.NewRow();
                    row[itemTitle] = "Vehicle Model";
                    row[detailTitle] = record._model;
                    this._vehicleDetailsTable.Rows.Add(row);

                    row = this._vehicleDetailsTable.NewRow();
                    row[itemTitle] = "Vehicle Model Year";
                    row[detailTitle] = record._modelYear;
                    this._vehicleDetailsTable.Rows.Add(row);

                    row = this._vehicleDetailsTable.NewRow();
                    row[itemTitle] = "Vehicle System";
                    row[detailTitle] = record._system;
                    this._vehicleDetailsTable.Rows.Add(row);

                    
                    //Add row To Table 3
                    row = this._issueDetailsTable.NewRow();
                    row[itemTitle] = "Product";
                    row[detailTitle] = record._product;
                    this._issueDetailsTable.Rows.Add(row);

                    row = this._issueDetailsTable.NewRow();
                    row[itemTitle] = "Product Version";
                    row[detailTitle] = record._productVersion;
                    this._issueDetailsTable.Rows.Add(row);

                    row = this._issueDetailsTable.NewRow();
                    row[itemTitle] = "Comms Mode";
                    row[detailTitle] = record._commsMode;
                    this._issueDetailsTable.Rows.Add(row);

                    row = this._issueDetailsTable.NewRow();
                    row[itemTitle] = "Error Code";
                    row[detailTitle] = record._errorCodeReported;
                    this._issueDetailsTable.Rows.Add(row);

                    row = this._issueDetailsTable.NewRow();
                    row[itemTitle] = "Problem Area";
                    row[detailTitle] = record._problemArea;
                    this._issueDetailsTable.Rows.Add(row);

                    row = this._issueDetailsTable.NewRow();
                    row[itemTitle] = "Multiple Vehicle";
                    row[detailTitle] = record._problemSeenOnMultipleVehicles;
                    this._issueDetailsTable.Rows.Add(row);


                    //Add row To Table 4
                    row = this._issueDescriptionTable.NewRow();
                    row[itemTitle] = "Issue Description";
                    row[detailTitle] = record._issueDescription;
                    this._issueDescriptionTable.Rows.Add(row);
                }
            }
            catch (Exception exc)
            {
                // If a row assignment throws, earlier rows stay in the tables and the error is
                // returned; SavePDF is skipped, and the tables are replaced on the next
                // GenerateReport call.
                retVal = new Error(exc, ErrorLevel.Minor, ErrorNumberType.ExceptionInPopulatingReportData, "Exception in generating report data.", string.Empty); 
            }
            return retVal;
        }
        #endregion
    }
}
