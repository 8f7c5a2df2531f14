namespace BELDEVIA.Flash
{
    /// <summary>
    /// Holder of the upgrade packet helpers that UpgradeView imports with "using static"; none are
    /// used in this version.
    /// </summary>
    static class CommandPacket
    {
    }
}
