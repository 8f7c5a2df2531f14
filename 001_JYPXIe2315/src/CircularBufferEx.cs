/*
 * A fixed-capacity first-in, first-out ring buffer of T values kept in one unmanaged memory block
 * from Marshal.AllocHGlobal, with all copying done as raw byte copies through WinAPI.memcpy. Each
 * Enqueue overload copies a block of elements from a managed array (one- or two-dimensional,
 * pinned for the copy) or from a raw pointer into the slots starting at the write index. Each
 * Dequeue overload copies the oldest elements out from the read index in the same way. When a
 * block runs past the last slot it is split into two copies, one to the end and one from slot 0.
 * The two indices and the element count are shared state changed only inside lock(this), so
 * writers and readers on different threads take turns.
 */
using System;
using System.Runtime.InteropServices;
using GallaDor.Flash.Common;

namespace JYPXIe2315
{
    /// <summary>
    /// Nearly every public member takes lock(this), so copies, index updates and count updates from
    /// different threads never interleave. The exception is BufferSize, which reads a value set
    /// only in the constructors.
    /// </summary>
    class CircularBufferEx<T>
    {
        /// <summary>
        /// Number of elements currently stored, read under the same lock that Enqueue and Dequeue
        /// hold while changing it.
        /// </summary>
        public int NumOfElement
        {
            get
            {
                lock (this)
                {
                    return _numOfElement;
                }
            }
        }

        /// <summary>
        /// Capacity in elements, not bytes; it is set only by the constructors.
        /// </summary>
        public int BufferSize => _bufferSize;
        /// <summary>
        /// Free slots left, e.g. a 1024-slot buffer holding 1000 elements reports 24; an Enqueue of
        /// more than this returns -1.
        /// </summary>
        public int CurrentCapacity
        {
            get
            {
                lock (this)
                {
                    return _bufferSize - _numOfElement;
                }
            }
        }

        /// <summary>
        /// Size in bytes of one element as reported by Marshal.SizeOf; every pointer offset and
        /// byte count below is an element count multiplied by this.
        /// </summary>
        readonly int _sizeOfT;
        /// <summary>
        /// Start of the unmanaged block of _bufferSize * _sizeOfT bytes; set to IntPtr.Zero once
        /// Dispose has freed it.
        /// </summary>
        IntPtr _bufferPtr;

        /// <summary>
        /// Slot where the next enqueued element goes; it is kept in 0.._bufferSize-1 and set back
        /// to 0 instead of reaching _bufferSize.
        /// </summary>
        int _WRIdx;
        /// <summary>
        /// Slot of the oldest stored element, the next one Dequeue copies out; same range and wrap
        /// rule as _WRIdx.
        /// </summary>
        int _RDIdx;

        /// <summary>
        /// Stored element count. It is needed because _WRIdx equals _RDIdx both when the buffer is
        /// empty and when it is exactly full, so only the count tells these apart.
        /// </summary>
        volatile int _numOfElement;
        int _bufferSize;

        /// <summary>
        /// A bufferSize of zero or less falls back to 1024 slots, the same size the parameterless
        /// constructor uses.
        /// </summary>
        public CircularBufferEx(int bufferSize)
        {
            if(bufferSize <= 0)
            {
                bufferSize = 1024;
            }
            this._bufferSize = bufferSize;
            // Marshal.SizeOf gives the unmanaged size of T, and it throws for types that have no
            // unmanaged layout, so T must be such a type for the buffer to be built.
            _sizeOfT = Marshal.SizeOf(typeof(T));
            // AllocHGlobal does not clear the memory; slots hold arbitrary bytes until an Enqueue
            // writes them, but Dequeue only ever reads slots counted in _numOfElement.
            _bufferPtr = Marshal.AllocHGlobal(bufferSize * _sizeOfT);

            _WRIdx = 0;
            _RDIdx = 0;
            _numOfElement = 0;
        }
        /// <summary>
        /// Same setup as the sized constructor with a fixed capacity of 1024 elements.
        /// </summary>
        public CircularBufferEx()
        {
            _bufferSize = 1024;
            _sizeOfT = Marshal.SizeOf(typeof(T));
            _bufferPtr = Marshal.AllocHGlobal(_bufferSize * _sizeOfT);

            _WRIdx = 0;
            _RDIdx = 0;
            _numOfElement = 0;
        }

        /// <summary>
        /// Releases the unmanaged block under the lock and resets the state to empty; setting the
        /// pointer to IntPtr.Zero makes a second call, such as the finalizer after an explicit
        /// call, skip FreeHGlobal.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (!_bufferPtr.Equals(IntPtr.Zero))
                {
                    Marshal.FreeHGlobal(_bufferPtr);
                }
                _bufferPtr = IntPtr.Zero;

                // Resetting the count makes NumOfElement report 0 and Dequeue return -1 once the
                // memory is gone.
                _numOfElement = 0;
                _WRIdx = 0;
                _RDIdx = 0;
            }
        }
        /// <summary>
        /// Empties the buffer by resetting the count and both indices; the stored bytes are left in
        /// place and simply become unreadable, and after Dispose the fields are already zero so
        /// this does nothing.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                if (!_bufferPtr.Equals(IntPtr.Zero))
                {
                    _numOfElement = 0;
                    _WRIdx = 0;
                    _RDIdx = 0;
                }
            }
        }

        /// <summary>
        /// Runs Dispose when the object is collected, so the unmanaged block is released even if no
        /// caller did it.
        /// </summary>
        ~CircularBufferEx()
        {
            Dispose();
        }


        /// <summary>
        /// Appends the whole array or nothing: the return is elements.Length on success, or -1 when
        /// fewer free slots remain, in which case no slot or index changes.
        /// </summary>
        public int Enqueue(T[] elements)
        {
            lock (this)
            {
                // Example: with 8 slots and 6 stored, a 3-element array gives 6 + 3 = 9 > 8, so
                // the method returns -1.
                if (_numOfElement + elements.Length > _bufferSize)
                {
                    return -1;
                }
                else
                {
                    // The block would run past the last slot, so it is written in two pieces.
                    // Example: 8 slots, _WRIdx 6, 5 elements (at most 3 stored beforehand): 2 go
                    // to slots 6 and 7, 3 go to slots 0 to 2, and _WRIdx ends at 3.
                    if (_WRIdx + elements.Length > _bufferSize)
                    {
                        // Pinning stops the garbage collector from moving the array while memcpy
                        // reads it; AddrOfPinnedObject is the address of element 0.
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();
                        IntPtr dstPtr = IntPtr.Zero;
                        // The address is computed at the process's native pointer width; on a
                        // 64-bit process ToInt32 throws OverflowException when the address does
                        // not fit in 32 bits.
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        // First piece: from _WRIdx up to the last slot, (_bufferSize - _WRIdx)
                        // elements; memcpy takes destination, source, then byte count.
                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)((_bufferSize - _WRIdx) * _sizeOfT));

                        int firstLen = _bufferSize - _WRIdx;
                        int secLen = elements.Length - firstLen;

                        _WRIdx = 0;

                        dstPtr = _bufferPtr;
                        // Moves the source past the firstLen elements already copied so the second
                        // piece continues where the first stopped.
                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);

                        // Second piece goes to slot 0 onward; the handle is freed only after both
                        // copies have read the array.
                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(secLen * _sizeOfT));
                        h.Free();
                        // The write index lands just past the last wrapped element, e.g. 3 after 3
                        // elements went to slots 0 to 2.
                        _WRIdx = secLen;
                    }
                    else
                    {
                        // The block fits before the end, so one copy from element 0 to slot _WRIdx
                        // is enough.
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();

                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(elements.Length * _sizeOfT));
                        h.Free();

                        // A block that ends exactly on the last slot wraps the index to 0, e.g.
                        // _WRIdx 5 plus 3 elements in 8 slots; this keeps _WRIdx below _bufferSize
                        // for the next address calculation.
                        if (_WRIdx + elements.Length == _bufferSize)
                        {
                            _WRIdx = 0;
                        }
                        else
                        {
                            _WRIdx += elements.Length;
                        }
                    }
                    // The count rises only after the data is in place; since the lock is held
                    // throughout, no reader sees a count covering unwritten slots.
                    _numOfElement += elements.Length;
                    return elements.Length;
                }
            }
        }

        /// <summary>
        /// Appends the first len elements of the array, from index 0; len must not exceed
        /// elements.Length because the copy reads len elements straight from the pinned address.
        /// Returns len or -1 when they do not fit.
        /// </summary>
        public int Enqueue(T[] elements, int len)
        {
            lock (this)
            {
                // All-or-nothing fit check, e.g. 8 slots with 7 stored rejects any len above 1.
                if (_numOfElement + len > _bufferSize)
                {
                    return -1;
                }
                else
                {
                    // Wrapping case; same two-piece split as the whole-array overload but sized by
                    // len rather than elements.Length.
                    if (_WRIdx + len > _bufferSize)
                    {
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();
                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        // First piece fills from _WRIdx to the last slot.
                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)((_bufferSize - _WRIdx) * _sizeOfT));

                        int firstLen = _bufferSize - _WRIdx;
                        // Remaining elements for the front of the buffer, e.g. len 5 with _WRIdx 6
                        // of 8 gives firstLen 2 and secLen 3.
                        int secLen = len - firstLen;

                        _WRIdx = 0;

                        dstPtr = _bufferPtr;
                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);

                        // Second piece starts at slot 0 and reads from element firstLen of the
                        // array.
                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(secLen * _sizeOfT));
                        h.Free();
                        _WRIdx = secLen;
                    }
                    else
                    {
                        // Non-wrapping case: a single copy of len elements.
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();

                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(len * _sizeOfT));
                        h.Free();

                        // Ending exactly on the last slot wraps the write index to 0.
                        if (_WRIdx + len == _bufferSize)
                        {
                            _WRIdx = 0;
                        }
                        else
                        {
                            _WRIdx += len;
                        }
                    }
                    // Count is raised by len; the return value tells the caller how many elements
                    // were taken.
                    _numOfElement += len;
                    return len;
                }
            }
        }
        /// <summary>
        /// Appends elements[srcIdx] through elements[srcIdx + len - 1]; the caller keeps that range
        /// inside the array, since only raw addresses are used. Returns len or -1 when the free
        /// slots are fewer than len.
        /// </summary>
        public int Enqueue(T[] elements, int srcIdx, int len)
        {

            lock (this)
            {
                // The fit check uses len only; srcIdx has no effect on whether the block is
                // accepted.
                if (_numOfElement + len > _bufferSize)
                {
                    return -1;
                }
                else
                {
                    if (_WRIdx + len > _bufferSize)
                    {
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();
                        // The source start is moved by srcIdx elements before either copy, so both
                        // pieces read from the requested range.
                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + srcIdx * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + srcIdx * _sizeOfT);

                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);


                        // First piece, from slot _WRIdx to the end of the buffer.
                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)((_bufferSize - _WRIdx) * _sizeOfT));

                        int firstLen = _bufferSize - _WRIdx;
                        // Split sizes: e.g. 8 slots, _WRIdx 6, len 5 gives firstLen 2 and secLen
                        // 3.
                        int secLen = len - firstLen;

                        _WRIdx = 0;

                        dstPtr = _bufferPtr;
                        // The second piece reads from element srcIdx + firstLen, e.g. srcIdx 10
                        // and firstLen 2 resume at element 12.
                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);

                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(secLen * _sizeOfT));
                        h.Free();
                        // After the wrap the next write goes right after the last element placed
                        // at the front.
                        _WRIdx = secLen;
                    }
                    else
                    {
                        // Non-wrapping case: one copy of len elements from elements[srcIdx] to
                        // slot _WRIdx.
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();

                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + srcIdx * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + srcIdx * _sizeOfT);

                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(len * _sizeOfT));
                        h.Free();

                        // Ending exactly at the last slot wraps the index to 0; otherwise it
                        // advances by len.
                        if (_WRIdx + len == _bufferSize)
                        {
                            _WRIdx = 0;
                        }
                        else
                        {
                            _WRIdx += len;
                        }
                    }
                    // Count grows by len once both indices and data are settled.
                    _numOfElement += len;
                    return len;
                }
            }
        }
        //For Matrix
        public int Enqueue(T[,] elements)
        {
            // Two-dimensional overload: elements.Length is the total cell count (rows × columns),
            // and every cell is appended or none are, returning that count or -1.
            lock (this)
            {
                if (_numOfElement + elements.Length > _bufferSize)
                {
                    return -1;
                }
                else
                {
                    // Wrapping case; a pinned two-dimensional array is laid out row after row, so
                    // the flat cell order is the order slots are filled.
                    if (_WRIdx + elements.Length > _bufferSize)
                    {
                        // AddrOfPinnedObject is the address of cell [0,0]; flat offsets then
                        // follow row-major order.
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();
                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        // First piece fills from _WRIdx to the last slot.
                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)((_bufferSize - _WRIdx) * _sizeOfT));

                        int firstLen = _bufferSize - _WRIdx;
                        int secLen = elements.Length - firstLen;

                        _WRIdx = 0;

                        dstPtr = _bufferPtr;
                        // Skips the firstLen cells already written before the second copy into
                        // slot 0.
                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);

                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(secLen * _sizeOfT));
                        h.Free();
                        // The write index ends just after the cells wrapped to the front.
                        _WRIdx = secLen;
                    }
                    else
                    {
                        // Non-wrapping case: all cells go out in one copy.
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();
                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(elements.Length * _sizeOfT));
                        h.Free();

                        // An exact fill to the last slot wraps the index to 0.
                        if (_WRIdx + elements.Length == _bufferSize)
                        {
                            _WRIdx = 0;
                        }
                        else
                        {
                            _WRIdx += elements.Length;
                        }
                    }
                    // The count and return value both use the total cell count.
                    _numOfElement += elements.Length;
                    return elements.Length;
                }
            }
        }
        /// <summary>
        /// Appends len cells of a two-dimensional array starting at flat row-major index srcIdx;
        /// e.g. with 3 columns, srcIdx 4 is cell [1,1]. Returns len or -1 when they do not fit.
        /// </summary>
        public int Enqueue(T[,] elements, int srcIdx, int len)
        {

            lock (this)
            {
                // The fit check uses len only, as in the one-dimensional srcIdx overload.
                if (_numOfElement + len > _bufferSize)
                {
                    return -1;
                }
                else
                {
                    if (_WRIdx + len > _bufferSize)
                    {
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();
                        // Moves the source to flat cell srcIdx before copying.
                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + srcIdx * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + srcIdx * _sizeOfT);

                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);


                        // First piece, up to the last slot.
                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)((_bufferSize - _WRIdx) * _sizeOfT));

                        int firstLen = _bufferSize - _WRIdx;
                        int secLen = len - firstLen;

                        _WRIdx = 0;

                        dstPtr = _bufferPtr;
                        // Second piece resumes at flat cell srcIdx + firstLen.
                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);

                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(secLen * _sizeOfT));
                        h.Free();
                        // The write index lands after the wrapped cells.
                        _WRIdx = secLen;
                    }
                    else
                    {
                        // Non-wrapping case: one copy from flat cell srcIdx.
                        GCHandle h = GCHandle.Alloc(elements, GCHandleType.Pinned);
                        IntPtr dataBuffer = h.AddrOfPinnedObject();

                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + srcIdx * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + srcIdx * _sizeOfT);

                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(len * _sizeOfT));
                        h.Free();

                        // Ending on the last slot wraps the write index to 0.
                        if (_WRIdx + len == _bufferSize)
                        {
                            _WRIdx = 0;
                        }
                        else
                        {
                            _WRIdx += len;
                        }
                    }
                    // Count grows by len.
                    _numOfElement += len;
                    return len;
                }
            }
        }

        /// <summary>
        /// Appends len elements read from raw memory starting at element srcIdx of dataPtr, with no
        /// pinning. The caller must keep that memory valid and holding srcIdx + len elements of
        /// _sizeOfT bytes for the whole call. Returns len or -1 when they do not fit.
        /// </summary>
        public int Enqueue(IntPtr dataPtr, int srcIdx, int len)
        {

            lock (this)
            {
                // Same all-or-nothing capacity check as the array overloads.
                if (_numOfElement + len > _bufferSize)
                {
                    return -1;
                }
                else
                {
                    if (_WRIdx + len > _bufferSize)
                    {
                        // The pointer is offset by srcIdx elements before copying; no handle is
                        // needed because the memory is already addressed directly.
                        IntPtr dataBuffer = dataPtr;
                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + srcIdx * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + srcIdx * _sizeOfT);

                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        // First piece, from slot _WRIdx to the last slot.
                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)((_bufferSize - _WRIdx) * _sizeOfT));

                        int firstLen = _bufferSize - _WRIdx;
                        int secLen = len - firstLen;

                        _WRIdx = 0;

                        dstPtr = _bufferPtr;
                        // Second piece reads firstLen elements further along the source.
                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);

                        // Second piece goes to slot 0; nothing is freed afterwards because this
                        // method allocated nothing.
                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(secLen * _sizeOfT));

                        _WRIdx = secLen;
                    }
                    else
                    {
                        // Non-wrapping case: one copy of len elements.
                        IntPtr dataBuffer = dataPtr;

                        if (Environment.Is64BitProcess)
                            dataBuffer = new IntPtr(dataBuffer.ToInt64() + srcIdx * _sizeOfT);
                        else
                            dataBuffer = new IntPtr(dataBuffer.ToInt32() + srcIdx * _sizeOfT);

                        IntPtr dstPtr = IntPtr.Zero;
                        if (Environment.Is64BitProcess)
                            dstPtr = new IntPtr(_bufferPtr.ToInt64() + _WRIdx * _sizeOfT);
                        else
                            dstPtr = new IntPtr(_bufferPtr.ToInt32() + _WRIdx * _sizeOfT);

                        WinAPI.memcpy(dstPtr, dataBuffer, (UIntPtr)(len * _sizeOfT));

                        // An exact fill to the last slot wraps the index to 0.
                        if (_WRIdx + len == _bufferSize)
                        {
                            _WRIdx = 0;
                        }
                        else
                        {
                            _WRIdx += len;
                        }
                    }
                    // Count grows by len.
                    _numOfElement += len;
                    return len;
                }
            }
        }

        /// <summary>
        /// Removes the oldest elements into reqBuffer starting at its index 0. A len of zero or
        /// less takes every stored element. The return is the number copied, or -1 when the buffer
        /// is empty or len exceeds the count. The array reference itself is not replaced, only its
        /// contents; it must be long enough for the count copied.
        /// </summary>
        public int Dequeue(ref T[] reqBuffer, int len)
        {
            lock (this)
            {
                int reqLen = len;
                // This check runs before the len <= 0 substitution, so asking for everything from
                // an empty buffer returns -1, not 0.
                if (len > _numOfElement || _numOfElement <= 0)
                {
                    return -1;
                }

                // Example: 5 stored and len 0 give reqLen 5, so reqBuffer needs at least 5
                // elements.
                if (len <= 0)
                {
                    reqLen = _numOfElement;
                }


                // The stored run crosses the end of the buffer. Example: 8 slots, _RDIdx 7, reqLen
                // 4: slot 7 is copied first, then slots 0 to 2, and _RDIdx ends at 3.
                if (_RDIdx + reqLen > _bufferSize)
                {
                    // Pinning keeps reqBuffer in place while memcpy writes into it.
                    GCHandle h = GCHandle.Alloc(reqBuffer, GCHandleType.Pinned);
                    IntPtr dataBuffer = h.AddrOfPinnedObject();


                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);

                    // The destination is now the caller's array and the source is the ring; the
                    // first piece runs from _RDIdx to the last slot.
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)((_bufferSize - _RDIdx) * _sizeOfT));

                    int firstLen = _bufferSize - _RDIdx;
                    int secondLen = reqLen - firstLen;
                    _RDIdx = 0;

                    // Moves the destination past the firstLen elements already written.
                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);

                    pBuf = _bufferPtr;
                    // Second piece: the remaining secondLen elements from slot 0.
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(secondLen * _sizeOfT));
                    h.Free();

                    // The read index lands just past the last element taken from the front.
                    _RDIdx = secondLen;
                }
                else
                {
                    // Non-wrapping case: one copy of reqLen elements from slot _RDIdx.
                    GCHandle h = GCHandle.Alloc(reqBuffer, GCHandleType.Pinned);
                    IntPtr dataBuffer = h.AddrOfPinnedObject();

                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);

                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(reqLen * _sizeOfT));
                    h.Free();

                    // Reading up to exactly the last slot wraps the read index to 0.
                    if (_RDIdx + reqLen == _bufferSize)
                    {
                        _RDIdx = 0;
                    }
                    else
                    {
                        _RDIdx += reqLen;
                    }
                }
                // Lowering the count frees the slots for Enqueue; the bytes stay in memory but are
                // no longer counted as stored.
                _numOfElement -= reqLen;
                return reqLen;
            }
        }

        /// <summary>
        /// Same as the previous Dequeue, except elements are written into reqBuffer starting at
        /// dstIdx. The caller keeps dstIdx + the copied count inside the array.
        /// </summary>
        public int Dequeue(ref T[] reqBuffer, int dstIdx, int len)
        {


            lock (this)
            {
                int reqLen = len;
                // Empty buffer or a len above the count returns -1 before anything is copied.
                if (len > _numOfElement || _numOfElement <= 0)
                {
                    return -1;
                }

                // A len of zero or less drains all stored elements into reqBuffer from dstIdx.
                if (len <= 0)
                {
                    reqLen = _numOfElement;
                }


                // Wrapping read, split as in the overload without dstIdx.
                if (_RDIdx + reqLen > _bufferSize)
                {
                    GCHandle h = GCHandle.Alloc(reqBuffer, GCHandleType.Pinned);
                    IntPtr dataBuffer = h.AddrOfPinnedObject();
                    // The destination is offset by dstIdx before either copy, so the second piece
                    // lands at dstIdx + firstLen.
                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + dstIdx * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + dstIdx * _sizeOfT);

                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);

                    // First piece, from slot _RDIdx to the last slot.
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)((_bufferSize - _RDIdx) * _sizeOfT));

                    int firstLen = _bufferSize - _RDIdx;
                    int secondLen = reqLen - firstLen;
                    _RDIdx = 0;

                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);
                    pBuf = _bufferPtr;
                    // Second piece, secondLen elements from slot 0.
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(secondLen * _sizeOfT));
                    h.Free();
                    _RDIdx =  secondLen;
                }
                else
                {
                    // Non-wrapping case: one copy into reqBuffer at dstIdx.
                    GCHandle h = GCHandle.Alloc(reqBuffer, GCHandleType.Pinned);
                    IntPtr dataBuffer = h.AddrOfPinnedObject();
                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + dstIdx * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + dstIdx * _sizeOfT);
                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(reqLen * _sizeOfT));
                    h.Free();
                    // Reading up to exactly the last slot wraps the read index to 0.
                    if (_RDIdx + reqLen == _bufferSize)
                    {
                        _RDIdx = 0;
                    }
                    else
                    {
                        _RDIdx += reqLen;
                    }
                }
                // Count drops by the number of elements copied out.
                _numOfElement -= reqLen;
                return reqLen;
            }
        }

        /// <summary>
        /// Two-dimensional destination with a flat row-major start index dstIdx; e.g. with 4
        /// columns, dstIdx 6 is cell [1,2]. The same -1 and drain-all rules apply.
        /// </summary>
        public int Dequeue(ref T[,] reqBuffer, int dstIdx, int len)
        {

            lock (this)
            {
                int reqLen = len;
                // Returns -1 when empty or when len exceeds the count.
                if (len > _numOfElement || _numOfElement <= 0)
                {
                    return -1;
                }

                // A len of zero or less takes everything stored.
                if (len <= 0)
                {
                    reqLen = _numOfElement;
                }


                // Wrapping read into the two-dimensional array.
                if (_RDIdx + reqLen > _bufferSize)
                {
                    GCHandle h = GCHandle.Alloc(reqBuffer, GCHandleType.Pinned);
                    IntPtr dataBuffer = h.AddrOfPinnedObject();
                    // Offsets the pinned [0,0] address by dstIdx cells.
                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + dstIdx * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + dstIdx * _sizeOfT);

                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);

                    // First piece, up to the last slot.
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)((_bufferSize - _RDIdx) * _sizeOfT));

                    int firstLen = _bufferSize - _RDIdx;
                    int secondLen = reqLen - firstLen;
                    _RDIdx = 0;

                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);
                    pBuf = _bufferPtr;
                    // Second piece, from slot 0, lands firstLen cells after the first.
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(secondLen * _sizeOfT));
                    h.Free();
                    _RDIdx =  secondLen;
                }
                else
                {
                    // Non-wrapping case: one copy.
                    GCHandle h = GCHandle.Alloc(reqBuffer, GCHandleType.Pinned);
                    IntPtr dataBuffer = h.AddrOfPinnedObject();
                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + dstIdx * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + dstIdx * _sizeOfT);
                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(reqLen * _sizeOfT));
                    h.Free();
                    // Reaching exactly the last slot wraps the read index to 0.
                    if (_RDIdx + reqLen == _bufferSize)
                    {
                        _RDIdx = 0;
                    }
                    else
                    {
                        _RDIdx += reqLen;
                    }
                }
                // Count drops by the cells copied out.
                _numOfElement -= reqLen;
                return reqLen;
            }
        }
        /// <summary>
        /// Two-dimensional destination filled from cell [0,0] in row-major order; same -1 and
        /// drain-all rules as the other Dequeue overloads.
        /// </summary>
        public int Dequeue(ref T[,] reqBuffer, int len)
        {

            lock (this)
            {
                int reqLen = len;
                // Returns -1 when empty or when len exceeds the count.
                if (len > _numOfElement || _numOfElement <= 0)
                {
                    return -1;
                }

                // A len of zero or less drains the whole buffer.
                if (len <= 0)
                {
                    reqLen = _numOfElement;
                }


                // Wrapping read: the piece up to the last slot first, then the remainder from slot
                // 0.
                if (_RDIdx + reqLen > _bufferSize)
                {
                    GCHandle h = GCHandle.Alloc(reqBuffer, GCHandleType.Pinned);
                    IntPtr dataBuffer = h.AddrOfPinnedObject();

                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);

                    // First piece goes into the array starting at [0,0].
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)((_bufferSize - _RDIdx) * _sizeOfT));

                    int firstLen = _bufferSize - _RDIdx;
                    int secondLen = reqLen - firstLen;
                    _RDIdx = 0;

                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);
                    pBuf = _bufferPtr;
                    // Second piece continues firstLen cells into the array.
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(secondLen * _sizeOfT));
                    h.Free();
                    _RDIdx =  secondLen;
                }
                else
                {
                    // Non-wrapping case: one copy from slot _RDIdx.
                    GCHandle h = GCHandle.Alloc(reqBuffer, GCHandleType.Pinned);
                    IntPtr dataBuffer = h.AddrOfPinnedObject();

                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(reqLen * _sizeOfT));
                    h.Free();
                    // Reaching exactly the last slot wraps the read index to 0.
                    if (_RDIdx + reqLen == _bufferSize)
                    {
                        _RDIdx = 0;
                    }
                    else
                    {
                        _RDIdx += reqLen;
                    }
                }
                // Count drops by the cells copied out.
                _numOfElement -= reqLen;
                return reqLen;
            }
        }

        /// <summary>
        /// Copies the oldest elements to raw memory at element dstIdx of reqBufferPtr, with no
        /// pinning. The caller must keep that memory valid and large enough for dstIdx plus the
        /// count copied, which is every stored element when len is zero or less. Returns the count
        /// or -1.
        /// </summary>
        public int Dequeue(IntPtr reqBufferPtr, int dstIdx, int len)
        {

            lock (this)
            {
                int reqLen = len;
                // Empty buffer or a len above the count returns -1 and leaves the destination
                // untouched.
                if (len > _numOfElement || _numOfElement <= 0)
                {
                    return -1;
                }

                // A len of zero or less takes every stored element.
                if (len <= 0)
                {
                    reqLen = _numOfElement;
                }


                // Wrapping read, split at the end of the ring.
                if (_RDIdx + reqLen > _bufferSize)
                {
                    // The destination pointer is offset by dstIdx elements before the first copy.
                    IntPtr dataBuffer = reqBufferPtr;

                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + dstIdx * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + dstIdx * _sizeOfT);

                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);

                    // First piece, from slot _RDIdx to the last slot.
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)((_bufferSize - _RDIdx) * _sizeOfT));

                    int firstLen = _bufferSize - _RDIdx;
                    int secondLen = reqLen - firstLen;
                    _RDIdx = 0;

                    // Destination advances past the firstLen elements just written.
                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + firstLen * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + firstLen * _sizeOfT);

                    pBuf = _bufferPtr;
                    // Second piece, from slot 0; there is no handle to free because the caller
                    // supplied the address.
                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(secondLen * _sizeOfT));
                    _RDIdx = secondLen;
                }
                else
                {
                    // Non-wrapping case: one copy of reqLen elements.
                    IntPtr dataBuffer = reqBufferPtr;

                    if (Environment.Is64BitProcess)
                        dataBuffer = new IntPtr(dataBuffer.ToInt64() + dstIdx * _sizeOfT);
                    else
                        dataBuffer = new IntPtr(dataBuffer.ToInt32() + dstIdx * _sizeOfT);

                    IntPtr pBuf = IntPtr.Zero;
                    if (Environment.Is64BitProcess)
                        pBuf = new IntPtr(_bufferPtr.ToInt64() + _RDIdx * _sizeOfT);
                    else
                        pBuf = new IntPtr(_bufferPtr.ToInt32() + _RDIdx * _sizeOfT);

                    WinAPI.memcpy(dataBuffer, pBuf, (UIntPtr)(reqLen * _sizeOfT));

                    // Reading up to exactly the last slot wraps the read index to 0.
                    if (_RDIdx + reqLen == _bufferSize)
                    {
                        _RDIdx = 0;
                    }
                    else
                    {
                        _RDIdx += reqLen;
                    }
                }
                // Count drops by reqLen, making those slots free for the next Enqueue.
                _numOfElement -= reqLen;
                return reqLen;
            }
        }
    }


}
