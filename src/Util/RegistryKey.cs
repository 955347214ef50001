namespace WelraTor.RiskShield.Pocket.Util {
/// <summary>
/// A registry key of the program, handing on to the platform's registry.
/// </summary>
public sealed class RegistryKey {
    private Microsoft.Win32.RegistryKey key;

    /// <summary>
    /// Opens one of the root keys by its handle; the name and flags are kept for its callers only.
    /// </summary>
    public RegistryKey( uint root, string name, bool writable, bool isRoot ) {
        switch( (RootKeys)root ) {
            case RootKeys.ClassesRoot: key = Microsoft.Win32.Registry.ClassesRoot; break;
            case RootKeys.CurrentUser: key = Microsoft.Win32.Registry.CurrentUser; break;
            case RootKeys.LocalMachine: key = Microsoft.Win32.Registry.LocalMachine; break;
            default: key = Microsoft.Win32.Registry.Users; break;
        }
    }

    private RegistryKey( Microsoft.Win32.RegistryKey key ) {
        this.key = key;
    }

    /// <summary>
    /// Returns null when the sub key does not exist.
    /// </summary>
    public RegistryKey OpenSubKey( string name ) {
        Microsoft.Win32.RegistryKey sub = key.OpenSubKey( name );
        return sub == null ? null : new RegistryKey( sub );
    }

    public RegistryKey CreateSubKey( string name ) {
        return new RegistryKey( key.CreateSubKey( name ) );
    }

    /// <summary>
    /// Returns null when nothing is stored under the name.
    /// </summary>
    public object GetValue( string name ) {
        return key.GetValue( name );
    }

    public void SetValue( string name, object value ) {
        key.SetValue( name, value );
    }

    public void Close() {
        key.Close();
    }
} // public sealed class RegistryKey
} // namespace WelraTor.RiskShield.Pocket.Util
