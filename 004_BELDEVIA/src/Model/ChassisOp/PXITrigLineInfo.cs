using System;

namespace BELDEVIA.Model.ChassisOp
{
    /// <summary>
    /// PXI Trig Line info
    /// </summary>
    internal class PXITrigLineInfo
    {
        /// <summary>
        /// Label
        /// </summary>
        public string ClientLabel { get; set; }

        /// <summary>
        /// TrigLine state
        /// </summary>
        public PXITrigLineState State { get; set; }

        /// <summary>
        /// From which bus TrigLine comes
        /// </summary>
        public int SrcBus { get; set; }

        /// <summary>
        /// From which TrigLine comes
        /// </summary>
        public int SrcLine { get; set; }

        /// <summary>
        /// Copy value
        /// </summary>
        /// <param name="info">Other instance</param>
        public void CopyFrom(PXITrigLineInfo info)
        {
            // Copies only the four public properties; both objects stay independent afterwards
            // because all of them are strings or value types.
            ClientLabel = info.ClientLabel;
            SrcBus = info.SrcBus;
            SrcLine = info.SrcLine;
            State = info.State;
        }

        /// <summary>
        /// Judgment whether or not content equal.
        /// </summary>
        /// <param name="info">Other instance</param>
        /// <returns>If content equal return True, said return False</returns>
        public bool Equal(PXITrigLineInfo info)
        {
            // ClientLabel treats null and empty as the same value, so a label cleared to either
            // form still compares equal; the other fields must match exactly.
            return ((ClientLabel == info.ClientLabel || (ClientLabel == String.Empty && info.ClientLabel == null) || (ClientLabel == null && info.ClientLabel == String.Empty)) && SrcBus == info.SrcBus && SrcLine == info.SrcLine && State == info.State);
        }
    }
}
