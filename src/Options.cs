namespace EvneNo.Deployment
{
    /// <summary>
    /// The OCR module choices of the window's OCR drop-down.
    /// </summary>
    public enum OCRInstallOption
    {
        AutoDetect,
        OCR2013,
        OCRLegacy,
        None
    }

    /// <summary>
    /// The service that ServicesConfigurationForm edits.
    /// </summary>
    public enum ServiceConfigDisplayType
    {
        EPS,
        DriveWatcher,
        Watchdog
    }

    /// <summary>
    /// Where the advanced options' command line is applied: the launch after install, the
    /// shortcuts, both, or nowhere.
    /// </summary>
    public enum ApplyCommandLineOptions
    {
        DoNotApply,
        InitialLaunchOnly,
        ShortcutsOnly,
        InitialLaunchAndShortcuts
    }

    /// <summary>
    /// The advanced options' InstallationMode; Default leaves both installs enabled.
    /// </summary>
    public enum InstallationModes
    {
        Default,
        DisableCustom,
        DisableTypical
    }

    /// <summary>
    /// The advanced options' UninstallUserSettings; Default leaves the user settings as the
    /// installer decides.
    /// </summary>
    public enum UserSettingsModes
    {
        Default,
        ForceRemoval,
        ForceSave
    }

    /// <summary>
    /// The advanced options' LaunchIDFAfterInstall; Default leaves the launch as the installer
    /// decides.
    /// </summary>
    public enum LaunchAfterInstallOptions
    {
        Default,
        ForceLaunch
    }
}
