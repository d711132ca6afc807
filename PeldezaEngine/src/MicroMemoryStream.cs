/*
 * A memory stream whose byte array is open to its users: _buffer holds the data, and its first
 * Length bytes are the stream's contents, so they can be written out without the copy that
 * MemoryStream.ToArray makes. _expandable says whether writing past the end of the array may
 * replace it with a larger one. new MicroMemoryStream() starts empty and expandable;
 * new MicroMemoryStream(bytes, writable) reads the given array in place, is as long as it and
 * cannot grow until _expandable is set.
 */
using System;
using System.IO;

namespace Peldeza.Storage
{
    public class MicroMemoryStream : Stream
    {
        public byte[] _buffer;
        public bool _expandable;
        private readonly bool _writable;
        private int _length;
        private int _position;

        public MicroMemoryStream()
        {
            _buffer = new byte[0];
            _expandable = true;
            _writable = true;
        }

        public MicroMemoryStream(byte[] in_Buffer, bool in_Writable)
        {
            _buffer = in_Buffer;
            _length = in_Buffer.Length;
            _writable = in_Writable;
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return _writable; }
        }

        public override long Length
        {
            get { return _length; }
        }

        public override long Position
        {
            get { return _position; }
            set
            {
                if (value < 0 || value > int.MaxValue)
                    throw new ArgumentOutOfRangeException("value");
                _position = (int)value;
            }
        }

        public override void Flush()
        {
        }

        public override int Read(byte[] in_Buffer, int in_Offset, int in_Count)
        {
            int count = _length - _position;
            if (count > in_Count)
                count = in_Count;
            if (count <= 0)
                return 0;
            Buffer.BlockCopy(_buffer, _position, in_Buffer, in_Offset, count);
            _position += count;
            return count;
        }

        public override long Seek(long in_Offset, SeekOrigin in_Origin)
        {
            switch (in_Origin)
            {
                case SeekOrigin.Begin:
                    Position = in_Offset;
                    break;
                case SeekOrigin.Current:
                    Position = _position + in_Offset;
                    break;
                case SeekOrigin.End:
                    Position = _length + in_Offset;
                    break;
            }
            return _position;
        }

        /// <summary>
        /// Shortens or lengthens the stream; bytes gained by lengthening read as zero.
        /// </summary>
        public override void SetLength(long in_Length)
        {
            if (!_writable)
                throw new NotSupportedException("The stream is not writable.");
            if (in_Length < 0 || in_Length > int.MaxValue)
                throw new ArgumentOutOfRangeException("in_Length");
            int length = (int)in_Length;
            EnsureCapacity(length);
            if (length > _length)
                Array.Clear(_buffer, _length, length - _length);
            _length = length;
            if (_position > length)
                _position = length;
        }

        /// <summary>
        /// Writes at the position, first filling any gap between the end and the position with
        /// zeros.
        /// </summary>
        public override void Write(byte[] in_Buffer, int in_Offset, int in_Count)
        {
            if (!_writable)
                throw new NotSupportedException("The stream is not writable.");
            int end = _position + in_Count;
            if (end > _length)
            {
                EnsureCapacity(end);
                if (_position > _length)
                    Array.Clear(_buffer, _length, _position - _length);
                _length = end;
            }
            Buffer.BlockCopy(in_Buffer, in_Offset, _buffer, _position, in_Count);
            _position = end;
        }

        // Grows the array, at least doubling it, when in_Size bytes do not fit.
        private void EnsureCapacity(int in_Size)
        {
            if (in_Size <= _buffer.Length)
                return;
            if (!_expandable)
                throw new NotSupportedException("The stream cannot grow past its array.");
            int capacity = Math.Max(Math.Max(in_Size, 256), _buffer.Length * 2);
            byte[] buffer = new byte[capacity];
            Buffer.BlockCopy(_buffer, 0, buffer, 0, _length);
            _buffer = buffer;
        }
    }
}
