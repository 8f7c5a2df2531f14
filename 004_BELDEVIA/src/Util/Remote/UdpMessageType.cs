/*
 * Byte-backed UDP message kinds: Normal is 0 and Multicast is 1.
 */
namespace BELDEVIA.Util.Remote
{
    internal enum UdpMessageType : byte
    {
        Normal,
        Multicast
    }
}
