namespace WelraTor.RiskShield.Pocket.Util {
/// <summary>
/// Utility class for accessing the compact framework registry.
/// </summary>
public sealed class Registry {
    /// <summary>
    /// Returns the HKEY_LOCAL_MACHINE key.
    /// </summary>
    public static readonly RegistryKey LocalMachine
        = new RegistryKey( (uint)RootKeys.LocalMachine, @"\HKEY_LOCAL_MACHINE"
            , true, true );

    /// <summary>
    /// Returns the HKEY_CURRENT_USER key.
    /// </summary>
    public static readonly RegistryKey CurrentUser
        = new RegistryKey( (uint)RootKeys.CurrentUser, @"\HKEY_CURRENT_USER"
            , true, true );

    /// <summary>
    /// Returns the HKEY_CLASSES_ROOT key.
    /// </summary>
    public static readonly RegistryKey ClassesRoot
        = new RegistryKey( (uint)RootKeys.ClassesRoot, @"\HKEY_CLASSES_ROOT"
            , true, true );

    /// <summary>
    /// Returns the HKEY_USERS key.
    /// </summary>
    public static readonly RegistryKey Users
        = new RegistryKey( (uint)RootKeys.Users, @"\HKEY_USERS", true, true );
} // public sealed class Registry

/// <summary>
/// Handles of the predefined registry root keys.
/// </summary>
internal enum RootKeys : uint {
    /// <summary>
    /// These are the standard Win32 handles for HKEY_CLASSES_ROOT through HKEY_USERS. The static
    /// keys in Registry are built from them, so they must match the platform values exactly.
    /// </summary>
    ClassesRoot = 0x80000000,
    CurrentUser = 0x80000001,
    LocalMachine = 0x80000002,
    Users = 0x80000003
}

} // namespace WelraTor.RiskShield.Pocket.Util
