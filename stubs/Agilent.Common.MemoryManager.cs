// Stand-in for the analyzer platform: namespace Agilent.Common.MemoryManager (array segments and their allocation chain).
using System;
using System.Collections.Generic;

namespace Agilent.Common.MemoryManager
{
    public interface IArrayManagerObserver { }

    // Allocation chain: a child observer registers with its parents; segments are plain managed arrays.
    public class ArrayManagerObserver : IArrayManagerObserver
    {
        private readonly List<IArrayManagerObserver> _parents = new List<IArrayManagerObserver>();

        public event EventHandler AllocateArraySegments;

        public void AddParentArrayManagerObserver(IArrayManagerObserver parent)
        {
            if (parent == null || _parents.Contains(parent)) return;
            _parents.Add(parent);
        }

        public ArraySegmentEx<T> AllocSegment<T>(ArraySegmentEx<T> segmentToAllocate, int maxLength)
        {
            segmentToAllocate.Allocate(maxLength);
            return segmentToAllocate;
        }
    }

    // A resizable view over a buffer reserved by AllocSegment.
    public class ArraySegmentEx<T>
    {
        private T[] _buffer = new T[0];

        public int Count { get; private set; }

        public T this[int index]
        {
            get { return _buffer[index]; }
            set { _buffer[index] = value; }
        }

        internal void Allocate(int maxLength)
        {
            if (maxLength > _buffer.Length) Array.Resize(ref _buffer, maxLength);
        }

        public void Resize(int length)
        {
            if (length < 0) length = 0;
            Allocate(length);
            if (length < Count) Array.Clear(_buffer, length, Count - length);
            Count = length;
        }

        public T[] ToArray()
        {
            T[] copy = new T[Count];
            Array.Copy(_buffer, copy, Count);
            return copy;
        }
    }

    public class SpannedArray<T>
    {
        private readonly T[] _data;

        public SpannedArray(int length) { _data = new T[Math.Max(0, length)]; }

        public int Length { get { return _data.Length; } }

        public T this[int index]
        {
            get { return _data[index]; }
            set { _data[index] = value; }
        }
    }

    public static class ArraySegmentExExtensions
    {
        // Copies a MAC result array into the caller's segment and returns the list value a list parameter takes.
        public static Keysight.SA.Data.SAListValue<T> CopyAndGetSAListValue<T>(this T[] source, ArraySegmentEx<T> copy)
        {
            int n = source == null ? 0 : source.Length;
            copy.Resize(n);
            for (int i = 0; i < n; i++) copy[i] = source[i];
            return new Keysight.SA.Data.SAListValue<T>(copy.ToArray());
        }

        // Fills every slot of a new array with a fresh element and returns the array.
        public static T[] Initialize<T>(this T[] array, Func<T> create)
        {
            for (int i = 0; i < array.Length; i++) array[i] = create();
            return array;
        }
    }
}
