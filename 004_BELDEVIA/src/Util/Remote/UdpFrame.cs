namespace BELDEVIA.Util.Remote
{
    /// <summary>
    /// A raw UDP frame, named only by the UDPRecvFrameCallback delegate; nothing sends or reads one.
    /// </summary>
    internal class UdpFrame
    {
    }
}
