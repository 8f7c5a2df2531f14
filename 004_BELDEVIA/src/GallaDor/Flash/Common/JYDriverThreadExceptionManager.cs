using System;
using System.Collections.Generic;

namespace GallaDor.Flash.Common
{
    /// <summary>
    /// Queues exceptions raised on a worker thread so that the thread that polls the task can
    /// rethrow them.
    /// </summary>
    internal class JYDriverThreadExceptionManager
    {
        private readonly Queue<Exception> _exceptions = new Queue<Exception>();

        /// <summary>
        /// Called on the worker thread instead of throwing.
        /// </summary>
        public void AppendThreadException(Exception ex)
        {
            lock (_exceptions)
            {
                _exceptions.Enqueue(ex);
            }
        }

        /// <summary>
        /// Throws the first queued exception and drops the rest; does nothing when none is queued.
        /// </summary>
        public void ReportThreadExceptions()
        {
            Exception first = null;
            lock (_exceptions)
            {
                if (_exceptions.Count > 0)
                {
                    first = _exceptions.Dequeue();
                    _exceptions.Clear();
                }
            }
            if (first != null)
            {
                throw first;
            }
        }
    }
}
