/*
 * Builds the tech-info browser's data from folders and PDF files under a root directory, and keeps
 * a most-recently-used document list on disk. When the manufacturer or ECU selection changes,
 * ProcessSelectionUpdate collects folder trees from a Global folder, a folder named after the ECU
 * id and a folder named after the ECU mnemonic. It then raises NewTechInfoListEvent with them and
 * enables or disables the attached form tab. GetSubSections turns each folder into a
 * TechInfoSection holding its whole subtree, and GetFiles and DoFileSearch list PDFs as
 * TechInfoDocument objects. Both constructors read the MRU list, and every AddToMRU call rewrites
 * it in full.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Errors;
using System.IO;

using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;

namespace Brinetra.ThreeG.Runtime.AppLayer.TechInfo
{
	public class TechInfoModel : AppLayerModelBase
	{
        public delegate void NewTechInfoListEventHandler(object obj, TechInfoListEventArgs e);
        public event NewTechInfoListEventHandler NewTechInfoListEvent;

        private List<TechInfoDocument> mruList = new List<TechInfoDocument>();

        /// <summary>
        /// MRU file name, joined straight onto DataDirectory with no separator added, so
        /// DataDirectory must end with a path separator.
        /// </summary>
        private string mruFileName = "mru.txt";
        /// <summary>
        /// Separator between title and path on each MRU line. LoadMRUList splits at its last
        /// occurrence, so a title may contain it but a path may not.
        /// </summary>
        private string mruSeperator = "@?<>?@";
        /// <summary>
        /// Upper bound on the entries AddToMRU keeps, counting the newly added document.
        /// </summary>
        private int maxMruCount = 20;

        /// <summary>
        /// Root for all tech-info folders. Names such as "Global" are appended without a separator,
        /// so the root must end with one.
        /// </summary>
        private string _techInfoDirectory;

		#region -=+[ Implementation ]+=-

		/// <summary>
		/// Uses the base class's shared data directory as the tech-info root, then loads the MRU
		/// list.
		/// </summary>
		public TechInfoModel()
        {
            _techInfoDirectory = CommonDataDirectory;
            LoadMRUList();
		}

        public TechInfoModel(string techInfoDirectory)
        {
            _techInfoDirectory = techInfoDirectory;
            LoadMRUList();
        }

        public List<TechInfoDocument> MruList
        {
            get { return mruList; }
        }

        #endregion


		#region -=+[ Overriden ]+=-

		protected override Error ManufacturerIdUpdated()
		{
		    return ProcessSelectionUpdate();
		}

		protected override Error ECUIdUpdated()
		{
		    return ProcessSelectionUpdate();
		}

		/// <summary>
		/// Shared by both selection hooks. The tab is enabled only when an ECU is selected and at
		/// least one section was found; an empty ECUID, no folders or an exception all leave it
		/// disabled. An exception is returned to the caller as a recoverable error rather than
		/// thrown. Because techInfoFound is set after the event is raised, a failing handler also
		/// disables the tab.
		/// </summary>
		protected Error ProcessSelectionUpdate()
		{
			Error myError = null;
            //physically update the display...
			
            bool techInfoFound = false;
			if(ECUID != Guid.Empty)
			{
                try
                {
                    List<TechInfoSection> techInfoSectionList = GetSectionsForSystem(ECUID);

                    if (techInfoSectionList.Count > 0)
                    {
                        NewTechInfoListEvent(this, new TechInfoListEventArgs(techInfoSectionList));
                        techInfoFound = true;
                    }
                }
                catch (Exception os)
                {
                    myError = new Error(os, ErrorLevel.Recoverable, ErrorNumberType.Tech_Info_Get_Section_Fail, "Tech Info - Get Section Unknown Exception", string.Empty);
                }

				if(techInfoFound)
				{
					EnableAttachedFormTab(this);				 
				}
				else
				{
                    DisableAttachedFormTab(this);
				}
			}
			else
			{
				DisableAttachedFormTab(this);
			}

			return myError;
		}

        /// <summary>
        /// Concatenates the top-level sections of up to three folders in a fixed order: Global
        /// first, then the folder named by the ECU id, then the one named by the ECU mnemonic.
        /// Missing folders are skipped, so the result may be empty. A folder name present in two of
        /// them gives two separate sections.
        /// </summary>
        private List<TechInfoSection> GetSectionsForSystem(Guid ecuId)
        {
            List<TechInfoSection> returnedSectionList = new List<TechInfoSection>();

            //add the global section...
            string globalSection = _techInfoDirectory + "Global";
            if (Directory.Exists(globalSection))
            {
                List<TechInfoSection> globalSectionInfo = GetSubSections(globalSection);

                foreach (TechInfoSection tis in globalSectionInfo)
                {
                    returnedSectionList.Add(tis);
                }
            }

            // The folder name is _ecuId's default Guid string form, lower-case hex with hyphens.
            string ecuSection = _techInfoDirectory + _ecuId.ToString();
            //add ecuid specific directory
            if (Directory.Exists(ecuSection))
            {
                List<TechInfoSection> ecuSectionInfo = GetSubSections(ecuSection);

                foreach (TechInfoSection tis in ecuSectionInfo)
                {
                    returnedSectionList.Add(tis);
                }
            }


            // Any exception from this lookup or from reading Mnemonic goes to
            // ProcessSelectionUpdate, which reports it as a recoverable error.
            ECUData myECU = DBData.Instance.GetECU(_ecuId);

            string mnemonicSection = _techInfoDirectory + myECU.Mnemonic;
            //add ecu mnemonic specific directory
            if (Directory.Exists(mnemonicSection))
            {
                List<TechInfoSection> ecuSectionInfo = GetSubSections(mnemonicSection);

                foreach (TechInfoSection tis in ecuSectionInfo)
                {
                    returnedSectionList.Add(tis);
                }
            }

            return returnedSectionList;
        }

		#endregion

        /// <summary>
        /// Recursively turns every child folder into a section whose SubSections holds its own
        /// children, so the whole tree is built eagerly. The title is the folder name and the path
        /// is the full path. A failure such as a missing or unreadable folder is swallowed and
        /// yields an empty list at that level. Deeper calls catch their own failures, so one bad
        /// subfolder loses only its own children.
        /// </summary>
        public List<TechInfoSection> GetSubSections(string sectionPath)
        {
            List<TechInfoSection> returnedSections = new List<TechInfoSection>();

            try
            {         
                DirectoryInfo myDir = new DirectoryInfo(sectionPath);
                foreach (DirectoryInfo myD in myDir.GetDirectories())
                {
                    TechInfoSection newSection = new TechInfoSection();
                    newSection.SectionPath = myD.FullName;
                    newSection.SectionTitle = myD.Name;
                    newSection.SubSections = GetSubSections(newSection.SectionPath);

                    returnedSections.Add(newSection);
                }
            }
            catch 
            { 
            }

            return returnedSections;
        }

        /// <summary>
        /// Lists only the PDF files directly in the section's folder, not those in its subsections.
        /// </summary>
        public List<TechInfoDocument> GetFiles(TechInfoSection section)
        {
            return GetFiles(section.SectionPath, "*.pdf");
        }

        public List<TechInfoDocument> GetFiles(string section, string fileSpec)
        {
            List<TechInfoDocument> allFiles = new List<TechInfoDocument>();

            // Failures are swallowed, and the method returns whatever documents were collected
            // before the failure.
            try
            {
                DirectoryInfo myDI = new DirectoryInfo(section);

                foreach (FileInfo fi in myDI.GetFiles(fileSpec))
                {
                      TechInfoDocument newDocument = new TechInfoDocument();
                      // The title is the file name without its last extension; for example,
                      // "Wiring.Diagram.pdf" gives "Wiring.Diagram".
                      newDocument.DocumentTitle = fi.Name.Substring(0, fi.Name.LastIndexOf('.'));
                      newDocument.DocumentPath = fi.FullName;

                      allFiles.Add(newDocument);
                }
            }
            catch 
            { 
            }

            return allFiles;
        }


        /// <summary>
        /// Searches a section and all its subfolders for PDFs whose names contain fileCriteria. An
        /// empty sectionName searches the Global folder. For example, fileCriteria "pump" gives the
        /// pattern "*pump*.pdf", and an empty one gives "*.pdf". Any exception, such as one from a
        /// null argument, gives an empty list.
        /// </summary>
        public List<TechInfoDocument> DoFileSearch(string sectionName, string fileCriteria, string innerText)
        {
            List<TechInfoDocument> foundFiles;
            try
            {
                string fileSpec = string.Empty;
                string fileSectionSpec = string.Empty;

                if (sectionName.Length > 0)
                {
                    fileSectionSpec = sectionName;
                }
                else
                {
                    fileSectionSpec = _techInfoDirectory + "Global";
                }

                if (fileCriteria.Length > 0)
                {
                    fileSpec = "*" + fileCriteria;
                }
                fileSpec += "*.pdf";

                foundFiles = GetSectionFilesRecursivly(fileSectionSpec, fileSpec);
            }
            catch
            {
                foundFiles = new List<TechInfoDocument>();
            }

            return foundFiles;
        }

        /// <summary>
        /// Depth-first: a folder's own matches come before those of each subfolder, in folder
        /// enumeration order. Only the top level of GetSubSections's result is walked here, and
        /// each recursive call finds the next level itself.
        /// </summary>
        private  List<TechInfoDocument> GetSectionFilesRecursivly(string section, string fileSpec)
        {
            List<TechInfoDocument> returnedDocuments = GetFiles(section, fileSpec);

            foreach(TechInfoSection si in GetSubSections(section))
            {
                List<TechInfoDocument> subSectionDocs = GetSectionFilesRecursivly(si.SectionPath, fileSpec);
                foreach (TechInfoDocument td in subSectionDocs)
                {
                    returnedDocuments.Add(td);
                }
                subSectionDocs.Clear();
            }

            return returnedDocuments;
        }

        private void LoadMRUList()
        {
            mruList.Clear();
            if (File.Exists(DataDirectory + mruFileName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(DataDirectory + mruFileName))
                    {
                        string myString;


                        while ((myString = sr.ReadLine()) != null)
                        {
                            int sepPos = myString.LastIndexOf(mruSeperator);

                            if (sepPos > 0)
                            {
                                TechInfoDocument newDocument = new TechInfoDocument();
                                newDocument.DocumentTitle = myString.Substring(0, sepPos);
                                sepPos += mruSeperator.Length;
                                newDocument.DocumentPath = myString.Substring(sepPos, myString.Length - sepPos);
                                mruList.Add(newDocument);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Puts newDoc at the front, drops any older entry with the same path and keeps at most
        /// maxMruCount entries. For example, with 20 stored entries and none matching, the oldest
        /// is dropped. The whole file is then rewritten in list order. The in-memory list changes
        /// even when writing the file fails, because file errors are swallowed.
        /// </summary>
        public void AddToMRU(TechInfoDocument newDoc)
        {
            List<TechInfoDocument> newMru = new List<TechInfoDocument>();
            newMru.Add(newDoc);

            foreach (TechInfoDocument txt in mruList)
            {
                if (txt.DocumentPath != newDoc.DocumentPath)
                {
                    newMru.Add(txt);
                    // Checked only after an add, so the loop stops once the list holds maxMruCount
                    // entries.
                    if (newMru.Count > (maxMruCount-1))
                    {
                        break;
                    }
                }
            }

            mruList.Clear();
            mruList = newMru;

            string[] outStringArray = new string[mruList.Count];
            int counter = 0;
            foreach (TechInfoDocument ti in mruList)
            {
                outStringArray[counter] = ti.DocumentTitle + mruSeperator + ti.DocumentPath;
                counter++;
            }

            try
            {
                if (File.Exists(DataDirectory + mruFileName))
                {
                    File.Delete(DataDirectory + mruFileName);
                }

                // Creates the data directory on first use so that CreateText does not fail on a
                // missing folder.
                DirectoryInfo myD = new DirectoryInfo(DataDirectory);
                if (!myD.Exists)
                {
                    myD.Create();
                }

                StreamWriter writer = File.CreateText(DataDirectory + mruFileName);

                foreach (TechInfoDocument ti in mruList)
                {
                    writer.WriteLine(ti.DocumentTitle + mruSeperator + ti.DocumentPath);
                }
                writer.Close();
            }
            catch
            {
            }
        }
	}

    /// <summary>
    /// Node of the folder tree built by GetSubSections. SubSections is null until assigned, and
    /// GetSubSections always assigns a list.
    /// </summary>
    public class TechInfoSection
    {
        string sectionTitle;
        string sectionPath;

        List<TechInfoSection> subSections;

        /// <summary>
        /// Returns the folder name, so anything that shows a section through ToString displays its
        /// title.
        /// </summary>
        public override string ToString()
        {
            return sectionTitle;
        }

        public string SectionTitle
        {
            get { return sectionTitle; }
            set { sectionTitle = value; }
        }

        public string SectionPath
        {
            get { return sectionPath; }
            set { sectionPath = value; }
        }

        public List<TechInfoSection> SubSections
        {
            get { return subSections; }
            set { subSections = value; }
        }
    }
}
