using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace BELDEVIA.Util
{
    /// <summary>
    /// One instance per file name. Threads queue an AutoResetEvent in WaitEventQueue; when the
    /// named file is written (by its owner, e.g. the GallaDor DDA service), every queued event is
    /// set. Each waiter removes one event afterwards.
    /// </summary>
    class MutiThreadNamedLock
    {
        private static readonly Dictionary<string, MutiThreadNamedLock> _instances = new Dictionary<string, MutiThreadNamedLock>();
        private FileSystemWatcher _watcher;

        public ConcurrentQueue<AutoResetEvent> WaitEventQueue { get; } = new ConcurrentQueue<AutoResetEvent>();

        public static MutiThreadNamedLock GetInstance(string fileName)
        {
            lock (_instances)
            {
                if (!_instances.TryGetValue(fileName, out var instance))
                {
                    instance = new MutiThreadNamedLock(fileName);
                    _instances.Add(fileName, instance);
                }
                return instance;
            }
        }

        private MutiThreadNamedLock(string fileName)
        {
            try
            {
                _watcher = new FileSystemWatcher(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
                _watcher.Changed += (s, e) => SignalAll();
                _watcher.Created += (s, e) => SignalAll();
                _watcher.EnableRaisingEvents = true;
            }
            catch
            {
                // No folder yet: nothing is watched, and waiters run into their timeout.
                _watcher = null;
            }
        }

        private void SignalAll()
        {
            foreach (var waitEvent in WaitEventQueue)
            {
                waitEvent.Set();
            }
        }
    }
}
