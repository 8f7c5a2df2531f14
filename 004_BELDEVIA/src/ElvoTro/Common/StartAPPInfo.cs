namespace ElvoTro.Common
{
    /// <summary>
    /// An application a remote unit starts at boot; IsRunning and PID are the unit's report.
    /// </summary>
    internal class StartAPPInfo
    {
        public string GUID { get; set; }
        public string Path { get; set; }
        public string Args { get; set; }
        public int StartPriority { get; set; }
        public bool Enabled { get; set; }
        public bool UsingMono { get; set; }
        public bool IsRunning { get; set; }
        public int PID { get; set; }
    }
}
