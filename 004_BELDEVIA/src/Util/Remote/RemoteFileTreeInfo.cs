using System.Collections.Generic;

namespace BELDEVIA.Util.Remote
{
    /// <summary>
    /// A file or folder on a remote unit, as listed over SFTP. ChildGot tells whether Child was
    /// listed from the unit.
    /// </summary>
    internal class RemoteFileTreeInfo
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public bool IsFolder { get; set; }
        public RemoteFileTreeInfo Parent { get; set; }
        public List<RemoteFileTreeInfo> Child { get; set; } = new List<RemoteFileTreeInfo>();
        public bool ChildGot { get; set; }
        public string Size { get; set; }
        public string ModifiedTime { get; set; }

        /// <summary>
        /// The node at a path relative to this one, e.g. "b/c"; null when it is not in the tree.
        /// </summary>
        public RemoteFileTreeInfo this[string relPath]
        {
            get
            {
                RemoteFileTreeInfo node = this;
                foreach (string name in relPath.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    node = node.Child?.Find(c => c != null && c.Name == name);
                    if (node == null)
                    {
                        return null;
                    }
                }
                return node;
            }
        }

        /// <summary>
        /// Takes the listed attributes of a fresh listing of the same path; Parent, Child and
        /// ChildGot stay.
        /// </summary>
        public void UpdateFrom(RemoteFileTreeInfo info)
        {
            Name = info.Name;
            FullName = info.FullName;
            IsFolder = info.IsFolder;
            Size = info.Size;
            ModifiedTime = info.ModifiedTime;
        }
    }
}
