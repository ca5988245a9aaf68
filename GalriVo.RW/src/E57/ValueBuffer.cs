/*
 * Buffers decoded point values per property and hands them out in batches of equal size.
 * ValueBuffer<T> appends arrays and removes values from the front, keeping their order.
 * ValueBufferSet keeps one buffer per requested property, created through Utils.ValueBuffer. Its
 * Consume takes the same number of values from every buffer, so CountMin is the largest batch that
 * can be taken without an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriVo.RW.E57
{
    internal class ValueBuffer<T> : IValueBuffer
    {
        List<T> _value = new List<T>();

        public void AddRange(T[] xs)
        {
            _value.AddRange(xs);
        }

        public int Count => _value.Count;

        public Array Consume(int n)
        {
            // n must be between 1 and Count; zero, a negative number or more than is buffered
            // throws, so check CountMin on a set first.
            if (n < 1 || n > _value.Count)
                throw new ArgumentOutOfRangeException(nameof(n));

            T[] r;
            if (n == _value.Count)
            {
                r = _value.ToArray();
                _value.Clear();
            }
            else
            {
                // A partial take rebuilds the remainder as a new list: with 10 buffered and n = 4,
                // four values are returned and six remain.
                r = _value.Take(n).ToArray();
                _value = new List<T>(_value.Skip(n));
            }

            return r;
        }
    }

    internal class ValueBufferSet
    {
        readonly System.Collections.Generic.Dictionary<PointPropertySemantics, IValueBuffer> _data;

        public ValueBufferSet(ICollection<PointPropertySemantics> keys)
        {
            _data = new System.Collections.Generic.Dictionary<PointPropertySemantics, IValueBuffer>(keys.Count);
            foreach (var key in keys)
                _data[key] = Utils.ValueBuffer(key);
        }

        /// <summary>
        /// The cast throws InvalidCastException when T is not the element type Utils chose for sem,
        /// for example float[] for CartesianX, which holds double. A sem that was not requested
        /// throws KeyNotFoundException.
        /// </summary>
        public void Append<T>(PointPropertySemantics sem, T[] xs)
        {
            ((ValueBuffer<T>)_data[sem]).AddRange(xs);
        }

        public int CountMin
        {
            get
            {
                // With no properties, CountMin stays int.MaxValue and CountMax stays int.MinValue.
                int min = int.MaxValue;
                foreach (var v in _data)
                    if (v.Value.Count < min)
                        min = v.Value.Count;
                return min;
            }
        }

        public int CountMax
        {
            get
            {
                int max = int.MinValue;
                foreach (var v in _data)
                    if (v.Value.Count > max)
                        max = v.Value.Count;
                return max;
            }
        }

        public System.Collections.Generic.Dictionary<PointPropertySemantics, Array> Consume(int n)
        {
            var ret = new System.Collections.Generic.Dictionary<PointPropertySemantics, Array>();
            // Every buffer must hold at least n values. If one throws partway through, the buffers
            // visited before it have already been consumed.
            foreach (var v in _data)
                ret.Add(v.Key, v.Value.Consume(n));
            return ret;
        }
    }
}
