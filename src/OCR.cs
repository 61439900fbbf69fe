/*
 * Edits a Windows Installer package to add, remove or trim the files of two OCR variants, a legacy
 * one and an OCR.Net one. Each variant is described by a component, a directory, a CreateFolder
 * row, a feature link, a RemoveFile row, one File row per file, a Media row and an embedded
 * cabinet stream. AddOCRFiles unzips an archive, packs it into a cabinet and writes all those rows
 * in one transaction. RemoveOCRFiles deletes them, and ProcessKeepOCRNetOnly drops the legacy
 * variant while keeping the OCR.Net cabinet. The public methods report failure by returning false
 * with a message rather than throwing, and return true without changes when there is nothing to
 * do.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Deployment.Compression;
using WindowsInstaller = Microsoft.Deployment.WindowsInstaller;
using Microsoft.Deployment.Compression.Cab;


namespace EvneNo.Deployment
{
    public static class OCR
    {
        /// <summary>
        /// For each variant the component name and the directory key are the same string.
        /// RemoveOCRFiles and AddOCRFiles pick the legacy set or the OCR.Net set with a single
        /// flag.
        /// </summary>
        private static readonly string LegacyOcrComponentName = "OCR";
        private static readonly string OcrNetComponentName = "OCRNet";
        private static readonly string LegacyOcrCabName = "ocr.cab";
        private static readonly string OcrNetCabName = "ocrnet.cab";
        private static readonly string LegacyRemoveFileKey = "OCRDir";
        private static readonly string OcrNetRemoveFileKey = "OCRNetDir";
        private static readonly string LegacyOcrDirKey = "OCR";
        private static readonly string OcrNetDirKey = "OCRNet";

        /// <summary>
        /// Assigned on every AddOCRFiles call just before packing and passed to PackFiles; the
        /// field is shared by all calls.
        /// </summary>
        private static EventHandler<ArchiveProgressEventArgs> archiveProgressEvent;

        /// <summary>
        /// Raised with true, a label and a step count before extracting and again before packing.
        /// It is raised with false, an empty label and zero when packing ends or on failure.
        /// </summary>
        public delegate void ShowHideOCRProgressDelegate(bool show, string labelText, int maxValue);

        public static event ShowHideOCRProgressDelegate ShowHideOCRProgress;

        /// <summary>
        /// Raised once per extracted zip entry and at each file start reported by the cabinet
        /// packer, advancing a display sized by the count from the preceding ShowHideOCRProgress
        /// call.
        /// </summary>
        public delegate void UpdateOCRProgressDelegate();

        public static event UpdateOCRProgressDelegate UpdateOCRProgress;

        /// <summary>
        /// Reports whether the Component table has a row with the given key; any query error, such
        /// as a missing table, counts as absent. The name is formatted straight into the SQL, and
        /// every caller passes one of the constant names above.
        /// </summary>
        private static bool MSIHasOCR(string outputFilePath, string ocrComponentName)
        {
            using (var db = new WindowsInstaller.Database(outputFilePath, WindowsInstaller.DatabaseOpenMode.ReadOnly))
            {
                object ocrComponent = null;
                try
                {
                    ocrComponent = db.ExecuteScalar(string.Format("Select Component From Component Where Component = '{0}'", ocrComponentName));
                }
                catch
                {
                    ocrComponent = null;
                }

                return ocrComponent != null;
            }
        }

        /// <summary>
        /// Acts only when both variants are present; if either is missing it returns true and
        /// leaves the package untouched. It copies the ocrnet.cab stream to the working directory,
        /// then deletes both cabinet streams and inserts the copy back in one transaction. Finally
        /// it calls RemoveOCRFiles to delete the legacy tables' rows.
        /// </summary>
        public static bool ProcessKeepOCRNetOnly(string outputFilePath, ref string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                if (!(MSIHasOCR(outputFilePath, LegacyOcrComponentName) && MSIHasOCR(outputFilePath, OcrNetComponentName)))
                {
                    //Error message gets thrown in the event log CA.
                    //According to dev that makes sense so the user doesn't get bothered
                    return true;
                }


                string ocrCabPath = ".\\" + OcrNetCabName;
                // A copy left by an earlier failed run is removed, so only this package's stream
                // can be put back.
                File.Delete(ocrCabPath);

                //Extract ocr.net files to local folder
                using (WindowsInstaller.Database database = new WindowsInstaller.Database(outputFilePath, WindowsInstaller.DatabaseOpenMode.ReadOnly))
                {
                    // _Streams is scanned row by row and matched by name in code. The loop stops
                    // at the first match and closes each record it fetches.
                    string selectQuery = "Select `Name`,`Data` From `_Streams`";
                    WindowsInstaller.View view = database.OpenView(selectQuery);

                    view.Execute();
                    WindowsInstaller.Record record = view.Fetch();
                    while (record != null)
                    {
                        string streamName = record.GetString(1);
                        if (streamName == OcrNetCabName)
                        {
                            Stream fileStream = record.GetStream(2);
                            // The stream's reported length sizes the buffer, whose bytes are then
                            // written to the temporary file; FileMode.Create truncates any
                            // existing file of that name.
                            byte[] streamInBytes = new byte[fileStream.Length];
                            fileStream.Read(streamInBytes, 0, streamInBytes.Length);
                            fileStream.Close();
                            using (BinaryWriter writer = new BinaryWriter(new FileStream(ocrCabPath, FileMode.Create)))
                            {
                                writer.Write(streamInBytes);
                                writer.Close();
                            }
                            record.Close();
                            break;
                        }
                        record.Close();
                        record = view.Fetch();
                    }
                    view.Close();

                    database.Commit();
                }




                //Remove both cab streams, and put the OCR.Net one back in the same transaction so a
                //failure leaves the package unchanged
                using (WindowsInstaller.Database database = new WindowsInstaller.Database(outputFilePath, WindowsInstaller.DatabaseOpenMode.Transact))
                {
                    // The OCR.Net stream is deleted before it is inserted again because _Streams
                    // is keyed by Name, and a second row with the same name could not be inserted.
                    ProcessDeleteQuery(database, "_Streams", "Name = '" + OcrNetCabName + "'");
                    ProcessDeleteQuery(database, "_Streams", "Name = '" + LegacyOcrCabName + "'");

                    //Add OCR.Net Files Back over
                    using (WindowsInstaller.Record record = new WindowsInstaller.Record(2))
                    {
                        record.SetString(1, OcrNetCabName);
                        record.SetStream(2, ocrCabPath);
                        database.Execute("INSERT INTO _Streams (Name,Data) VALUES (?, ?)", record);
                    }
                    database.Commit();
                }

                //Delete Temporary CAB file
                File.Delete(ocrCabPath);

                //Remove legacy OCR Files
                if(!RemoveOCRFiles(outputFilePath, ref errorMessage)){
                    // The message set by RemoveOCRFiles is passed up unchanged. By this point the
                    // stream changes are already committed to the package, because the legacy rows
                    // are removed in a separate transaction.
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorMessage = "Remove OCR.Net files failed: " + ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method will remove the OCR files of the MSI if they exist
        /// </summary>
        /// <param name="outputFilePath">MSI that is being modified</param>
        /// <param name="errorMessage">Error Message to send back</param>
        /// <param name="removeOCRNet">If true, will remove OCR.Net files. Will default to Legacy OCR if not added</param>
        /// <returns>Returns True/False if the methods succeeds</returns>
        public static bool RemoveOCRFiles(string outputFilePath, ref string errorMessage, Boolean removeOCRNet = false)
        {
            errorMessage = string.Empty;
            string componentName = removeOCRNet ? OcrNetComponentName : LegacyOcrComponentName;
            string cabName = removeOCRNet ? OcrNetCabName : LegacyOcrCabName;
            string removeFileKey = removeOCRNet ? OcrNetRemoveFileKey : LegacyRemoveFileKey;
            string dirKey = removeOCRNet ? OcrNetDirKey : LegacyOcrDirKey;

            try
            {
                // A missing component is treated as success without checking any of the other
                // tables.
                if (!MSIHasOCR(outputFilePath, componentName))
                {
                    //Error message gets thrown in the event log CA.
                    //According to dev that makes sense so the user doesn't get bothered
                    return true;
                }

                // Removes, in one transaction: the cabinet stream and its Media row, the
                // component's File rows, the RemoveFile row, the feature link, the CreateFolder
                // and Directory rows, and finally the Component row. A delete that matches no rows
                // is not an error, so ProcessKeepOCRNetOnly can call this after the legacy stream
                // is already gone.
                using (WindowsInstaller.Database db = new WindowsInstaller.Database(outputFilePath, WindowsInstaller.DatabaseOpenMode.Transact))
                {
                    ProcessDeleteQuery(db, "_Streams", "Name = '" + cabName + "'");
                    ProcessDeleteQuery(db, "Media", "Cabinet = '#" + cabName + "'");
                    ProcessDeleteQuery(db, "File", "Component_ = '" + componentName + "'");
                    ProcessDeleteQuery(db, "RemoveFile", "FileKey = '" + removeFileKey + "'");
                    ProcessDeleteQuery(db, "FeatureComponents", "Component_ = '" + componentName + "'");
                    ProcessDeleteQuery(db, "CreateFolder", "Directory_ = '" + dirKey + "'");
                    ProcessDeleteQuery(db, "Directory", "Directory = '" + dirKey + "'");
                    ProcessDeleteQuery(db, "Component", "Component = '" + componentName + "'");
                    db.Commit();
                }
            }
            catch (Exception ex)
            {
                errorMessage = "OCR files removal failed: " + ex.Message;
                return false;
            }

            return true;

        }

        /// <summary>
        /// Builds the statement by plain concatenation and passes the where text through verbatim,
        /// so callers quote the values themselves, as every caller here does.
        /// </summary>
        private static void ProcessDeleteQuery(WindowsInstaller.Database db, string tableName, string where)
        {
            string deleteQuery = string.Format("Delete From {0} Where {1}", tableName, where);
            db.Execute(deleteQuery);
        }

        /// <summary>
        /// Returns at once if the component already exists. Otherwise it unpacks the zip into an
        /// emptied OCRTemp folder beside the package and packs the extracted files into a cabinet
        /// in the working directory. It then inserts every row and the stream in one transaction
        /// and deletes the temporary cabinet and folder. Any exception, including one from Utility,
        /// hides the progress display and returns false with the bare exception message.
        /// </summary>
        public static bool AddOCRFiles(string outputFilePath, string ocrZipPath, ref string errorMessage, Boolean isOCRNet = false)
        {
            try
            {
                errorMessage = string.Empty;

                //"OCR" or "OCR.NET" based on the parameter passed in
                string componentName, cabName, removeFileKey, dirKey, ocrDirName, fileKey;
                componentName = isOCRNet ? OcrNetComponentName : LegacyOcrComponentName;
                cabName = isOCRNet ? OcrNetCabName : LegacyOcrCabName;
                removeFileKey = isOCRNet ? OcrNetRemoveFileKey : LegacyRemoveFileKey;
                dirKey = isOCRNet ? OcrNetDirKey : LegacyOcrDirKey;
                ocrDirName = isOCRNet ? "OCR.Net" : "OCR";
                // File keys are this prefix plus the file's index, for example IDFOCR0 and
                // IDFOCR1. The same keys are used as the file names inside the cabinet, so the
                // File rows and the cabinet entries match.
                fileKey = isOCRNet ? "IDFOCRNet" : "IDFOCR";


                if (MSIHasOCR(outputFilePath, componentName))
                {
                    //Error message gets thrown in the event log CA.
                    //According to dev that makes sense so the user doesn't get bothered
                    return true;
                }

                FileInfo msiFile = new FileInfo(outputFilePath);
                //create temp directory that we'll pack into a cab
                DirectoryInfo tempDir = new DirectoryInfo(Path.Combine(msiFile.Directory.ToString(), "OCRTemp"));
                // Files left by an earlier run are deleted so that only this archive's files get
                // packed.
                if (tempDir.Exists)
                {
                    tempDir.Delete(true);
                }

                tempDir.Create();

                //extract Files
                using (ZipFile zip = ZipFile.Read(ocrZipPath))
                {
                    if (ShowHideOCRProgress != null)
                    {
                        ShowHideOCRProgress(true, "Extracting...", zip.Count);
                    }

                    foreach (ZipEntry file in zip)
                    {
                        file.Extract(tempDir.ToString(), ExtractExistingFileAction.OverwriteSilently);
                        if (UpdateOCRProgress != null)
                        {
                            UpdateOCRProgress();
                        }
                    }
                }

                //get FileInfo list for all our OCR files
                List<FileInfo> ocrFiles = new List<FileInfo>();

                // GetFiles lists only the folder's top level, so files that the zip placed in
                // subfolders are extracted but never packed or registered.
                foreach (FileInfo nestedFile in tempDir.GetFiles())
                {
                    ocrFiles.Add(nestedFile);
                }

                List<string> ocrFullFilePath = new List<string>();
                List<string> ocrFileKeys = new List<string>();
                for (int i = 0; i < ocrFiles.Count; i++)
                {
                    ocrFullFilePath.Add(ocrFiles[i].FullName);
                    ocrFileKeys.Add(fileKey + i);
                }

                //Pack files in OCR Directory
                CabInfo ocrCabArchive = new CabInfo(@".\" + cabName);
                ocrCabArchive.Delete();
                archiveProgressEvent = new EventHandler<ArchiveProgressEventArgs>(OnArchiveProgress);
                if (ShowHideOCRProgress != null)
                {
                    ShowHideOCRProgress(true, "Packing...", ocrFileKeys.Count);
                }

                ocrCabArchive.PackFiles(null, ocrFullFilePath, ocrFileKeys, CompressionLevel.Max, archiveProgressEvent);

                if (ShowHideOCRProgress != null)
                {
                    ShowHideOCRProgress(false, string.Empty, 0);
                }

                //Setup MSI Components for the OCR Directory
                int sequence = Utility.GetNextSequenceValue(outputFilePath);
                int diskId = Utility.GetNextDiskId(outputFilePath);

                using (WindowsInstaller.Database db = new WindowsInstaller.Database(outputFilePath, WindowsInstaller.DatabaseOpenMode.Transact))
                {
                    // Each variant uses a fixed component GUID, so every package built here gives
                    // that variant the same component code.
                    string componentGuid = isOCRNet ? "{9AF87E49-BF78-4F63-BA26-9A8BCFB579A3}" : "{7B9FA388-A6FD-4366-9288-5073FC28564E}";
                    //Component
                    db.Execute(db.Tables["Component"].SqlInsertString, new WindowsInstaller.Record(
                        componentName,
                        componentGuid,
                        dirKey,
                        0,
                        null,
                        null
                    ));

                    //Directory
                    db.Execute(db.Tables["Directory"].SqlInsertString, new WindowsInstaller.Record(dirKey, "INSTALLDIR", ocrDirName));

                    //This will be the folder OCR installs into
                    db.Execute(db.Tables["CreateFolder"].SqlInsertString, new WindowsInstaller.Record(dirKey, componentName));

                    //Feature Components
                    db.Execute(db.Tables["FeatureComponents"].SqlInsertString, new WindowsInstaller.Record("MainProgram", componentName));

                    //RemoveFile
                    db.Execute(db.Tables["RemoveFile"].SqlInsertString, new WindowsInstaller.Record(removeFileKey, componentName, null, dirKey, 2));

                    // The cabinet is embedded as a stream whose name is the Media row's Cabinet
                    // value without its leading '#', which is how a Media row refers to a cabinet
                    // stored inside the package.
                    using (WindowsInstaller.Record record = new WindowsInstaller.Record(2))
                    {
                        record.SetString(1, cabName);
                        record.SetStream(2, ".\\" + cabName);
                        db.Execute("INSERT INTO _Streams (Name,Data) VALUES (?, ?)", record);
                    }

                    // The decrement offsets the loop's first increment. With three files starting
                    // at 40, the files get 40, 41 and 42, and the Media row records 42 as its last
                    // sequence; with no files it records 39.
                    sequence--;
                    for (int i = 0; i < ocrFiles.Count; i++)
                    {
                        sequence++;

                        //File
                        db.Execute(
                            db.Tables["File"].SqlInsertString,
                            new WindowsInstaller.Record(ocrFileKeys[i],componentName,
                                                        Utility.GetFileName(ocrFiles[i]),
                                                        ocrFiles[i].Length,
                                                        null,
                                                        null,
                                                        512,
                                                        sequence));
                    }

                    //Media
                    db.Execute(db.Tables["Media"].SqlInsertString, new WindowsInstaller.Record(diskId, sequence, "Disk " + diskId, "#"+cabName, string.Empty, string.Empty));

                    //Commit the transaction
                    db.Commit();
                }
                //Just to be safe, clear up the Cab and Temp Directory
                ocrCabArchive.Delete();
                tempDir.Delete(true);
            }
            catch (Exception ex)
            {
                // Hides the progress display in case the failure happened during extraction or
                // packing.
                if (ShowHideOCRProgress != null)
                {
                    ShowHideOCRProgress(false, string.Empty, 0);
                }
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// At each file start the per-file progress event is raised. Every other notification pumps
        /// the message loop with Application.DoEvents, so the window keeps repainting while
        /// PackFiles runs on the calling thread.
        /// </summary>
        private static void OnArchiveProgress(object sender, ArchiveProgressEventArgs e)
        {
            if (e.ProgressType == ArchiveProgressType.StartFile)
            {
                if (UpdateOCRProgress != null)
                {
                    UpdateOCRProgress();
                }
            }
            else
            {
                Application.DoEvents();
            }
        }
    }
}
