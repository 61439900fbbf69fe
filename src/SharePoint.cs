/*
 * Adds or removes an optional set of extra files inside a Windows Installer database. Adding
 * unpacks a zip into a temporary folder beside the MSI and packs the top-level files into a
 * cabinet in the working directory. It then, in one transaction, writes linked rows into seven
 * tables and embeds the cabinet as a stream. Removing deletes the same keyed rows and the stream.
 * Both public methods first probe the Component table, so a repeated call does nothing and returns
 * true. Progress goes out through two static events that callers may subscribe to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.Deployment.Compression;
using Microsoft.Deployment.Compression.Cab;
using Microsoft.Deployment.WindowsInstaller;

namespace EvneNo.Deployment
{
    public static class SharePoint
    {
        /// <summary>
        /// Key shared by the Component, File, FeatureComponents, CreateFolder and RemoveFile rows.
        /// The probe and every removal query match on this exact value, so if it changes, removal
        /// on an MSI built with the old value finds nothing and returns true.
        /// </summary>
        private static readonly string SharepointComponentName = "SharePoint";
        /// <summary>
        /// Used three ways: as the embedded stream name, as the Media Cabinet value with a '#'
        /// prefix (which marks an embedded cabinet), and as the temporary cabinet file in the
        /// current directory.
        /// </summary>
        private static readonly string SharepointCabName = "sharepoint.cab";

        /// <summary>
        /// FileKey of the single RemoveFile row written on add and deleted on remove.
        /// </summary>
        private static readonly string RemoveFileKey = "SharePointDir";
        /// <summary>
        /// Directory key, also used as the component's Directory_, the CreateFolder row and the
        /// RemoveFile DirProperty.
        /// </summary>
        private static readonly string SharepointDirKey = "SharePoint";

        /// <summary>
        /// Static handler passed to PackFiles; it is reassigned on every add.
        /// </summary>
        private static EventHandler<ArchiveProgressEventArgs> archiveProgressEvent;

        // Define delegates.
        public delegate void ShowHideSharePointProgressDelegate(bool show, string labelText, int maxValue);
        /// <summary>
        /// The show/hide delegate carries visibility, a label and the progress maximum; the update
        /// delegate means one step has finished.
        /// </summary>
        public delegate void UpdateSharePointProgressDelegate();

        // Define events.
        public static event ShowHideSharePointProgressDelegate ShowHideSharePointProgress;
        /// <summary>
        /// Both events are null with no subscriber, so every raise is guarded. They run on the
        /// thread that calls the add method.
        /// </summary>
        public static event UpdateSharePointProgressDelegate UpdateSharePointProgress;

        /// <summary>
        /// Opens the MSI read-only and looks for a Component row with the given key. A missing row
        /// or any query failure leaves obj null, so either case counts as not present.
        /// </summary>
        private static bool MSIHasSharePoint(string outputFilePath, string sharepointComponentName)
        {
            using (Database db = new Database(outputFilePath, DatabaseOpenMode.ReadOnly))
            {
                object obj = null;

                try
                {
                    obj = db.ExecuteScalar(string.Format("Select Component From Component Where Component = '{0}'", sharepointComponentName));
                }
                catch
                {
                    obj = null;
                }

                return obj != null;
            }
        }

        /// <summary>
        /// Returns true when there is nothing to remove or after a successful commit. On any
        /// exception it returns false, and errorMessage gets a prefixed message.
        /// </summary>
        public static bool RemoveSharePointFiles(string outputFilePath, ref string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                if (!MSIHasSharePoint(outputFilePath, SharepointComponentName))
                {
                    //No SharePoint files in MSI so all is still well...
                    return true;
                }

                //Open MSI and remove SharePoint files
                using (Database db = new Database(outputFilePath, DatabaseOpenMode.Transact))
                {
                    // The stream and Media rows go first, then the rows that refer to the
                    // component or directory, and the Component row last. Transact-mode changes
                    // are saved only by Commit, so an exception here leaves the file on disk
                    // unchanged.
                    ProcessDeleteQuery(db, "_Streams", "Name = '" + SharepointCabName + "'");
                    ProcessDeleteQuery(db, "Media", "Cabinet = '#" + SharepointCabName + "'");
                    // File rows are matched by component rather than by key, so every generated
                    // file key is deleted whatever the file count.
                    ProcessDeleteQuery(db, "File", "Component_ = '" + SharepointComponentName + "'");
                    ProcessDeleteQuery(db, "RemoveFile", "FileKey = '" + RemoveFileKey + "'");
                    ProcessDeleteQuery(db, "FeatureComponents", "Component_ = '" + SharepointComponentName + "'");
                    ProcessDeleteQuery(db, "CreateFolder", "Directory_ = '" + SharepointDirKey + "'");
                    ProcessDeleteQuery(db, "Directory", "Directory = '" + SharepointDirKey + "'");
                    ProcessDeleteQuery(db, "Component", "Component = '" + SharepointComponentName + "'");

                    db.Commit();
                }
            }
            catch (Exception ex)
            {
                errorMessage = "SharePoint files removal failed: " + ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds, for example, "Delete From Media Where Cabinet = '#sharepoint.cab'" from a table
        /// name and a ready-made condition, then runs it.
        /// </summary>
        private static void ProcessDeleteQuery(Database db, string tableName, string where)
        {
            string deleteQuery = string.Format("Delete From {0} Where {1}", tableName, where); // "Delete From Component Where Component = 'SharePoint'";
            db.Execute(deleteQuery);
        }

        /// <summary>
        /// Runs in this order: extract, pack the cabinet, insert the table rows, commit, then clean
        /// up. The return value and errorMessage follow the same pattern as removal, but
        /// errorMessage holds the bare exception message.
        /// </summary>
        public static bool AddSharePointFiles(string outputFilePath, string sharepointZipPath, ref string errorMessage, bool isSharePointNet = false)
        {
            try
            {
                errorMessage = string.Empty;

                string sharepointDirValue = "SharePoint";

                string fileKeyPrefix = "IDFSharePoint";

                // Exiting here stops a second call from inserting duplicate primary keys.
                if (MSIHasSharePoint(outputFilePath, SharepointComponentName))
                {
                    //MSI has Sharepoint files already... no need to carry on so exit...
                    return true;
                }

                FileInfo msiFile = new FileInfo(outputFilePath);

                //Create Sharepoint Temp Folder for extracting Sharepoint files...
                DirectoryInfo sharepointTempFolder = new DirectoryInfo(Path.Combine(msiFile.Directory.ToString(), "SharePointTemp"));
                // Clears leftovers from an earlier run so they are not packed as well.
                if (sharepointTempFolder.Exists)
                {
                    sharepointTempFolder.Delete(true);
                }
                sharepointTempFolder.Create();

                //Extract Sharepoint files...
                using (ZipFile spZip = ZipFile.Read(sharepointZipPath))
                {
	                // The maximum is the zip entry count, and the bar advances once per extracted
	                // entry.
	                if (ShowHideSharePointProgress != null)
	                {
		                ShowHideSharePointProgress(true, "Extracting...", spZip.Count);
	                }

	                foreach (ZipEntry spFile in spZip)
	                {
                        // Extraction keeps the zip's folder layout, but the later GetFiles call
                        // lists only the top level of the temporary folder.
                        spFile.Extract(sharepointTempFolder.ToString(), ExtractExistingFileAction.OverwriteSilently);
		                if (UpdateSharePointProgress != null)
		                {
			                UpdateSharePointProgress();
		                }
                    }
                }

                //Create Sharepoint psuedo-cab...
                List<FileInfo> spFiles = new List<FileInfo>();
                foreach (FileInfo spFile in sharepointTempFolder.GetFiles())
                {
                    spFiles.Add(spFile);
                }

                List<string> spFilePaths = new List<string>();
                List<string> spFileIds = new List<string>();
                // These lists run in parallel. With three files the keys are IDFSharePoint0 to
                // IDFSharePoint2. Each key is also the file's name inside the cabinet, which is
                // how the File row points at it.
                for (int index = 0; index < spFiles.Count; index++)
                {
                    spFilePaths.Add(spFiles[index].FullName);
                    spFileIds.Add(fileKeyPrefix + index); //IDFSharePoint0
                }

                // The path is relative to the current working directory, not the MSI's folder.
                // Delete clears any stale cabinet before packing.
                CabInfo cab = new CabInfo(@".\" + SharepointCabName);
                cab.Delete();

                archiveProgressEvent = OnArchiveProgress;

				if (ShowHideSharePointProgress != null)
				{
					ShowHideSharePointProgress(true, "Packing...", spFileIds.Count);
				}
				// The source directory is null because the paths are already full. Each file is
				// stored under its key at maximum compression, and the handler reports per-file
				// progress.
				cab.PackFiles(null, spFilePaths, spFileIds, CompressionLevel.Max, archiveProgressEvent);
				if (ShowHideSharePointProgress != null)
				{
					ShowHideSharePointProgress(false, string.Empty, 0);
				}

                //Modify MSI for easy removal if user does not want SharePoint installed...
                int seq = Utility.GetNextSequenceValue(outputFilePath);
                // Both values are read before the transactional database is opened.
                int diskID = Utility.GetNextDiskId(outputFilePath);

                using (Database db = new Database(outputFilePath, DatabaseOpenMode.Transact))
                {
                    // A fixed GUID, so every MSI built here gets the same ComponentId for this
                    // component.
                    string componentGuid = "{29CB45FB-6F68-4BD4-AB34-6B67825C71C3}";

                    #region Table Component

                    //Table: Component
                    //Component  Identifier  Not Nullable  Primary Key
                    //ComponentId  Guid  Yes
                    //Directory_  Identifier  Not Nullable
                    //Attributes  Integer  Not Nullable
                    //Condition  Condition  Yes
                    //KeyPath  Identifier  Yes

                    db.Execute(db.Tables["Component"].SqlInsertString,
                        new Record(new object[]
                                    {
                                        SharepointComponentName,
                                        componentGuid,
                                        SharepointDirKey,
                                        0,
                                        null,
                                        null
                                    }));

                    #endregion Table Component

                    #region Table Directory

                    // Table: Directory
                    //Directory Key  Identifier Not Nullable Primary
                    //Directory_Parent  Identifier Yes
                    //DefaultDir   DefaultDir Not Nullable

                    //Sample data:
                    //'INSTALLDIR','WIX',1
                    db.Execute(db.Tables["Directory"].SqlInsertString,
                        new Record(new object[]
                                    {
                                        SharepointDirKey,
                                        "INSTALLDIR",
                                        sharepointDirValue
                                    }));

                    #endregion Table Directories

                    #region Table CreateFolder

                    //Table: CreateFolder
                    //Directory_   Directory  Not Nullable  Primary Key
                    //Component_   Identifier Not Nullable  Primary Key

                    //Sample data:
                    //'DisposerCS_WIX','{B3F7B52E-8171-4B02-A3C8-D2C825D484F5}'
                    db.Execute(db.Tables["CreateFolder"].SqlInsertString,
                        new Record(new object[]
                                    {
                                        SharepointDirKey,
                                        SharepointComponentName
                                    }));

                    #endregion Table CreateFolder

                    #region Table FeatureComponents

                    //Table: FeatureComponents
                    //Feature_   Identifier Not Nullable  Primary Key
                    //Component_   Identifier Not Nullable  Primary Key

                    //Sample data:
                    //'ProductFeature','D298D7A7-70F4-41D1-82A6-3A42F0CE666D'
                    db.Execute(db.Tables["FeatureComponents"].SqlInsertString,
                        new Record(new object[]
                                    {
                                        "MainProgram",
                                        SharepointComponentName
                                    }));

                    #endregion Table FeatureComponents

                    #region Table Removal Folder

                    //Table: RemoveFile
                    //FileKey   Identifier Not Nullable Primary Key
                    //Component_   Identifier Not Nullable
                    //FileName   Filename    Yes
                    //DirProperty   Identifier Not Nullable
                    //InstallMode   Integer    Not Nullable

                    //Sample data:
                    //'DotNetfileInstaller','{B3F7B52E-8171-4B02-A3C8-D2C825D484F5}',NULL,'DISP_SHORTCUT',2
                    db.Execute(db.Tables["RemoveFile"].SqlInsertString,
                        new Record(new object[]
                                    {
                                        RemoveFileKey,
                                        SharepointComponentName,
                                        null,
                                        SharepointDirKey,
                                        2
                                    }));

                    #endregion Table Removal Folder
                    
                    #region cab file

                    // Field 1 is the stream name, and field 2 loads the cabinet file's bytes from
                    // the working directory.
                    using (Record rec = new Record(2))
                    {
                        rec.SetString(1, SharepointCabName);
                        rec.SetStream(2, @".\" + SharepointCabName);

                        db.Execute("INSERT INTO _Streams (Name,Data) VALUES (?, ?)", rec);
                    }
                    #endregion cab file

                    //Step back so the first SharePoint file gets the next free sequence number...
                    seq--;

                    #region Table File

                    //Table: File
                    //File Key   Identifier Not Nullable Primary
                    //Component_   Identifier Not Nullable
                    //FileName   Filename Not Nullable
                    //FileSize   DoubleInteger Not Nullable
                    //Version   Version  Yes

                    //Language   Language   Yes
                    //Attributes   Integer Yes
                    //Sequence   Integer Not Nullable

                    //Sample data:
                    //'DisposerCS.msi','D298D7A7-70F4-41D1-82A6-3A42F0CE666D','DISPOS~2.MSI','2933248',NULL,NULL,512,5,NULL,'1.0.3.0'
                    for (int i = 0; i < spFiles.Count; i++)
                    {
                        // With seq starting at 10 and three files, the files get 10, 11 and 12,
                        // and seq ends at 12 for the Media row. In Windows Installer, attribute
                        // 512 marks a file as vital.
                        seq++; //increment the sequence for each...
                        // Each row stores the file's key, component, name, byte length and
                        // sequence. Version and language are left null.
                        db.Execute(db.Tables["File"].SqlInsertString,
                            new Record(new object[]
                                        {
                                            spFileIds[i],
                                            SharepointComponentName,
                                            Utility.GetFileName(spFiles[i]),
                                            spFiles[i].Length,
                                            null,
                                            null,
                                            512,
                                            seq
                                        }));
                    }

                    #endregion Table File

                    #region Table Media

                    //Table: Media
                    //DiskId Integer  Not Nullable  Primary Key
                    //LastSequence   MediaSource   Yes
                    //DiskPrompt   Text Yes
                    //Cabinet   CAB Yes
                    //VolumeLabel   Text Yes
                    //Source Property Yes

                    //Sample data:
                    //1,5,'Disk 1','#DisposerCS.cab',NULL,NULL
                    db.Execute(db.Tables["Media"].SqlInsertString,
                        new Record(new object[]
                                    {
                                        diskID,
                                        seq,
                                        "Disk " + diskID,
                                        "#" + SharepointCabName,
                                        string.Empty,
                                        string.Empty
                                    }));

                    #endregion Table Media

                    //Save updates to MSI...
                    db.Commit();
                }

                // Cleanup runs only after a successful commit. On failure the cabinet and the
                // temporary folder stay on disk.
                cab.Delete();
                // The recursive delete also removes any subfolders created during extraction.
                sharepointTempFolder.Delete(true);

            }
            catch (Exception ex)
            {
                // Hides the progress display in case the failure came after it was shown.
                if (ShowHideSharePointProgress != null)
                {
                    ShowHideSharePointProgress(false, string.Empty, 0);
                }
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// StartFile advances the bar once per packed file. Any other progress type pumps the
        /// Windows Forms message queue, so the UI keeps repainting while packing blocks the calling
        /// thread.
        /// </summary>
        private static void OnArchiveProgress(object sender, ArchiveProgressEventArgs e)
        {
            if (e.ProgressType == ArchiveProgressType.StartFile)
            {
				if (UpdateSharePointProgress != null)
				{
					UpdateSharePointProgress();
				}
            }
            else
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

    }
}
