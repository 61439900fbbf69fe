using System;
using System.IO;

namespace EvneNo.Deployment
{
    /// <summary>
    /// The command-line switches. Each is given with dashes, which are stripped before the name is
    /// matched here ignoring case, and each has its option type in Program.LoadCommandMappings.
    /// </summary>
    public enum CommandSwitchType
    {
        Installer,
        Output,
        Advanced,
        OCRFiles,
        OCRNetFiles,
        SharepointFiles,
        License,
        RegSettings,
        NoOCR,
        NoOCRNet,
        EPS,
        NoEPS,
        NoEWS,
        NoSMS,
        Quiet
    }

    /// <summary>
    /// A switch given on the command line. Program creates it through Activator, so it keeps a
    /// public parameterless constructor.
    /// </summary>
    public class CommandOption
    {
        #region Properties

        public CommandSwitchType CommandSwitch { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// A switch that takes the next argument as a file path.
    /// </summary>
    public class FilePathCommandOption : CommandOption
    {
        #region Properties

        public string FilePath { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// A path is valid when it can name a file. With allowMissing true that is enough, as for
        /// the output file that the build creates; with false the file must also exist.
        /// </summary>
        public bool FilePathIsValid(bool allowMissing)
        {
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                return false;
            }

            try
            {
                FileInfo info = new FileInfo(FilePath);
                return allowMissing || info.Exists;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion Methods
    }
}
