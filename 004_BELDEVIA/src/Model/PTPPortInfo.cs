/*
 * Holds the state of one PTP port: identity, state, message intervals, delays and master data. It
 * adds display forms of the clock and master identities, and compares two port lists field by
 * field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELDEVIA.Model
{
    public class PTPPortInfo
    {
        public string PortIdentity { get; set; }
        public string DisplayClockID
        {
            // Returns the text before the first dash, skipping empty pieces, e.g. abc-1 gives abc
            // and -1 gives 1. An identity with no dash is returned whole, and a null PortIdentity
            // throws.
            get
            {
                if(!PortIdentity.Contains("-"))
                {
                    return PortIdentity;
                }
                return PortIdentity.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries)[0];
            }
        }
        public string PortState { get; set; }
        public int LogMinDelayReqInterval { get; set; }
        public long PeerMeanPathDelay { get; set; }
        public int LogAnnounceInterval { get; set; }
        public int AnnounceReceiptTimeout { get; set; }
        public int LogSyncInterval { get; set; }
        public string DelayMechanism { get; set; }
        public long MasterOffset { get; set; }
        public string MasterIdentity { get; set; }

        public string DisplayMasterIdentity
        {
            get
            {
                // A port in the Master state, matched case-insensitively, shows no master
                // identity; a null PortState throws here.
                if (PortState.Equals("Master", StringComparison.OrdinalIgnoreCase))
                {
                    return string.Empty;
                }
                return MasterIdentity;
            }
        }
        public bool MasterPresent { get; set; }
        public int LogMinPdelayReqInterval { get; set; }
        public int VersionNumber { get; set; }

        public string IPAddress { get; set; }

        /// <summary>
        /// Multi-line summary with the identity first, then indented state and delay-mechanism
        /// lines, separated by CRLF.
        /// </summary>
        public override string ToString()
        {
            return PortIdentity + "\r\n" +
                "    portState: " + PortState + "\r\n" +
                "    delayMechanism: " + DelayMechanism;
        }

        /// <summary>
        /// Two lists are equal only if both are null, or both have the same count and equal ports
        /// at each index; the same ports in another order compare unequal.
        /// </summary>
        public static bool AreListsEqual(List<PTPPortInfo> list1, List<PTPPortInfo> list2)
        {
            if (list1 == null && list2 == null) return true;
            if (list1 == null || list2 == null) return false;
            if (list1.Count != list2.Count) return false;

            for (int i = 0; i < list1.Count; i++)
            {
                if (!ArePortInfosEqual(list1[i], list2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares every stored PTP field except IPAddress, so ports that differ only in address
        /// count as equal; strings use ordinal equality.
        /// </summary>
        private static bool ArePortInfosEqual(PTPPortInfo p1, PTPPortInfo p2)
        {
            if (p1 == null && p2 == null) return true;
            if (p1 == null || p2 == null) return false;
            return p1.PortIdentity == p2.PortIdentity &&
                   p1.PortState == p2.PortState &&
                   p1.LogMinDelayReqInterval == p2.LogMinDelayReqInterval &&
                   p1.PeerMeanPathDelay == p2.PeerMeanPathDelay &&
                   p1.LogAnnounceInterval == p2.LogAnnounceInterval &&
                   p1.AnnounceReceiptTimeout == p2.AnnounceReceiptTimeout &&
                   p1.LogSyncInterval == p2.LogSyncInterval &&
                   p1.DelayMechanism == p2.DelayMechanism &&
                   p1.LogMinPdelayReqInterval == p2.LogMinPdelayReqInterval &&
                   p1.VersionNumber == p2.VersionNumber &&
                   p1.MasterPresent == p2.MasterPresent &&
                   p1.MasterIdentity == p2.MasterIdentity &&
                   p1.MasterOffset == p2.MasterOffset;
        }
    }
}
