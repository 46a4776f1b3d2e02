/*
 * Fixed-capacity ring buffer: once full, each Add overwrites the oldest entry, and the indexer
 * reads entries oldest first.
 */
namespace LanvaTia.Console
{
    public class CircularBuffer<T>
    {
        private int _maxSize;
        private T[] _objBuffer;
        private int _front;
        /// <summary>
        /// Set on the first wrap of _front and cleared only by Clear; until then entries sit in
        /// slots 0 to _front-1.
        /// </summary>
        private bool _isFull;

        public CircularBuffer(int size)
        {
            _maxSize = size;
            _objBuffer = new T[_maxSize];
        }

        public int Length
        {
            get
            {
                if (_isFull)
                {
                    return _maxSize;
                }
                return _front;
            }
        }

        public int MaxSize
        {
            get { return _maxSize; }
        }

        public void Add(T obj)
        {
            _objBuffer[_front] = obj;
            _front++;
            if (_front == _maxSize)
            {
                _front = 0;
                _isFull = true;
            }
        }

        public T this[int i]
        {
            get
            {
                if (_isFull)
                {
                    // When full, the oldest item sits at _front. Size 3 after adding A, B, C, D
                    // holds [D,B,C] with _front 1, so this[0] is B and this[2] wraps to slot 0,
                    // giving D.
                    i += _front;
                    if (i >= _maxSize)
                    {
                        i -= _maxSize;
                    }
                }
                return _objBuffer[i];
            }
        }

        public void Clear()
        {
            // Only the counters reset; old slots keep their values until overwritten but fall
            // outside Length.
            _front = 0;
            _isFull = false;
        }
    }
}
