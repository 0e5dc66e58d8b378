using System;
using System.Collections.Generic;

namespace DorveRix.ZaldaTor
{
    /// <summary>
    /// Creates unique ids.
    /// </summary>
    public interface IIdProvider
    {
        /// <summary>
        /// Creates a new unique id. The issued ids are consecutive.
        /// </summary>
        /// <returns>The issued id.</returns>
        long NewId();

        /// <summary>
        /// Resets the id generation back to start (0).
        /// </summary>
        void Reset();

        /// <summary>
        /// Marks an id as used, see NewId().
        /// </summary>
        /// <param name="id">The id to mark as used.</param>
        void MarkUsed(long id);
    }

    /// <summary>
    /// Issues ids counting up from 0, skipping any id already marked used; all state is guarded by
    /// _idLock.
    /// </summary>
    public class DefaultIdProvider : IIdProvider
    {

        private long _nextId;
        private Object _idLock;
        private ISet<long> _usedIds;


        public DefaultIdProvider()
        {
            _idLock = new Object();
            _usedIds = new HashSet<long>();
            // The lock and the set must be created before Reset, which uses both.
            Reset();
        }

        public long NewId()
        {
            long ret;
            lock (_idLock)
            {
                // Skips ids marked through MarkUsed. Example: with 1 marked, calls return 0, then
                // 2.
                do
                {
                    ret = _nextId;
                    _nextId++;
                }
                while (_usedIds.Contains(ret));
                // Re-entering _idLock here is allowed because C# locks are reentrant on the same
                // thread.
                MarkUsed(ret);
            }
            return ret;
        }

        public void Reset()
        {
            lock (_idLock)
            {
                _nextId = 0;
                // Reset also forgets marked ids, so they can be issued again.
                _usedIds.Clear();
            }
        }

        public void MarkUsed(long id)
        {
            lock (_idLock)
            {
                _usedIds.Add(id);
            }
        }
    }
}
