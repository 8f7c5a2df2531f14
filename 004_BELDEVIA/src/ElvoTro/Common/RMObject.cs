namespace ElvoTro.Common
{
    /// <summary>
    /// One UDP request or reply of the remote-management protocol; a reply echoes SessionID and
    /// carries StatusCode (<see cref="Constants.StatusOK"/> on success).
    /// </summary>
    internal class RMObject
    {
        public RMCommandType CommandType { get; set; }
        public bool IsRequest { get; set; }
        public int SessionID { get; set; }
        public string StringParam1 { get; set; }
        public int StatusCode { get; set; }
    }
}
