/*
 * Holds the executable, service, display and description names for three Windows services, each
 * starting from a default constant. It also produces each executable name in a "token|file.exe"
 * form. Callers may overwrite the public fields. Validate trims them in place and checks the three
 * groups in turn, so its result and side effects depend on the order of the groups.
 */
using System;

namespace EvneNo.Deployment
{
    public class ServicesConfiguration
    {
        #region default values
        public const string DefaultEpsExeName = "idfEndpoint";
        public const string DefaultEpsServiceName = "EvneNoEndpointService";
        public const string DefaultEpsDisplayName = "Torrotec Endpoint Service";
        public const string DefaultEpsDescription = "Endpoint Service for communication with the Torrotec Console";

        public const string DefaultDriveExeName = "idfEndpointWatcher";
        public const string DefaultDriveServiceName = "EvneNoEndpointWatcher";
        public const string DefaultDriveDisplayName = "Torrotec Endpoint Watcher";
        public const string DefaultDriveDescription = "Torrotec Service for monitoring removable drives";

        public const string DefaultSMExeName = "idfServicesMonitor";
        public const string DefaultSMServiceName = "EvneNoServicesMonitor";
        public const string DefaultSMDisplayName = "Torrotec Services Monitor";
        public const string DefaultSMDescription = "Torrotec Service for monitoring other Torrotec services";

        #endregion

        #region fields
        /// <summary>
        /// Public and mutable; Validate trims these in place, so their values can change after a
        /// call even when validation fails.
        /// </summary>
        public string EPSExeName = DefaultEpsExeName;
        public string EPSServiceName = DefaultEpsServiceName;
        public string EPSDisplayName = DefaultEpsDisplayName;
        public string EPSDescription = DefaultEpsDescription;

        public string DriveExeName = DefaultDriveExeName;
        public string DriveServiceName = DefaultDriveServiceName;
        public string DriveDisplayName = DefaultDriveDisplayName;
        public string DriveDescription = DefaultDriveDescription;

        public string SMExeName = DefaultSMExeName;
        public string SMServiceName = DefaultSMServiceName;
        public string SMDisplayName = DefaultSMDisplayName;
        public string SMDescription = DefaultSMDescription;
        #endregion

        #region properties
        /// <summary>
        /// Trims the name and appends ".exe" unless it already ends with it, ignoring case, then
        /// prefixes a fixed token and a pipe. Example: " idfEndpoint " becomes
        /// "idfEp.exe|idfEndpoint.exe", while "Foo.EXE" is kept as "idfEp.exe|Foo.EXE". A null
        /// EPSExeName throws on Trim.
        /// </summary>
        public string MSIFormattedEPSExeName
        {
            get
            {
                string s = EPSExeName.Trim();
                if (!s.ToLower().EndsWith(".exe")) { s += ".exe"; }
                return string.Format("idfEp.exe|{0}",s);
            }
        }

        /// <summary>
        /// Same pattern as above, with its own fixed token and the name taken from SMExeName.
        /// </summary>
        public string MSIFormattedWDExeName
        {
            get
            {
                string s = SMExeName.Trim();
                if (!s.ToLower().EndsWith(".exe")) { s += ".exe"; }
                return string.Format("idfWd.exe|{0}", s);
            }
        }

        /// <summary>
        /// Same pattern, with the name taken from DriveExeName.
        /// </summary>
        public string MSIFormattedDriveExeName
        {
            get
            {
                string s = DriveExeName.Trim();
                if (!s.ToLower().EndsWith(".exe")) { s += ".exe"; }
                return string.Format("idfDrive.exe|{0}", s);
            }
        }

        #endregion

        #region methods
        /// <summary>
        /// Checks the groups in the order EPS, services monitor, drive, and returns false at the
        /// first failure with errorMessage set. The groups after a failure are left untrimmed.
        /// Descriptions are trimmed but may be empty. A null field throws on Trim rather than
        /// failing validation.
        /// </summary>
        public bool Validate(ref string errorMessage)
        {
            //EPS
            EPSExeName = EPSExeName.Trim();
            EPSServiceName = EPSServiceName.Trim();
            EPSDisplayName = EPSDisplayName.Trim();
            EPSDescription = EPSDescription.Trim();

            if (string.IsNullOrEmpty(EPSExeName))
            {
                errorMessage = "Service exe name is required.";
                return false;
            }

            if (string.IsNullOrEmpty(EPSServiceName))
            {
                errorMessage = "Service name is required.";
                return false;
            }

            // Only the space character is rejected, so a tab inside a service name passes.
            if (EPSServiceName.IndexOf(" ") > -1)
            {
                errorMessage = "Service name cannot contain spaces.";
                return false;
            }

            if (string.IsNullOrEmpty(EPSDisplayName))
            {
                errorMessage = "Service display name is required.";
                return false;
            }

            //SMS
            SMExeName = SMExeName.Trim();
            SMServiceName = SMServiceName.Trim();
            SMDisplayName = SMDisplayName.Trim();
            SMDescription = SMDescription.Trim();

            // The messages for the services monitor and drive groups repeat the same texts, so the
            // text alone does not show which service failed.
            if (string.IsNullOrEmpty(SMExeName))
            {
                errorMessage = "EXE name is required.";
                return false;
            }

            if (string.IsNullOrEmpty(SMServiceName))
            {
                errorMessage = "Service name is required.";
                return false;
            }

            if (SMServiceName.IndexOf(" ") > -1)
            {
                errorMessage = "Service name cannot contain spaces.";
                return false;
            }

            if (string.IsNullOrEmpty(SMDisplayName))
            {
                errorMessage = "Service display name is required.";
                return false;
            }

            //EWS
            DriveExeName = DriveExeName.Trim();
            DriveServiceName = DriveServiceName.Trim();
            DriveDisplayName = DriveDisplayName.Trim();
            DriveDescription = DriveDescription.Trim();

            // The drive group runs last, so its names are checked only if both earlier groups
            // passed.
            if (string.IsNullOrEmpty(DriveExeName))
            {
                errorMessage = "EXE name is required.";
                return false;
            }

            if (string.IsNullOrEmpty(DriveServiceName))
            {
                errorMessage = "Service name is required.";
                return false;
            }

            if (DriveServiceName.IndexOf(" ") > -1)
            {
                errorMessage = "Service name cannot contain spaces.";
                return false;
            }

            if (string.IsNullOrEmpty(DriveDisplayName))
            {
                errorMessage = "Service display name is required.";
                return false;
            }
            return true;
        }
        #endregion
    }
}
