namespace BELDEVIA.Config
{
    /// <summary>
    /// Named by AssemblyAppdomainLoader's using static; it uses no member of it.
    /// </summary>
    static class ConfigPath
    {
    }
}
