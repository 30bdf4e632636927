// Stand-in for the ZeroC Ice 3.5 runtime: IceInternal.BasicStream, the marshalling stream of the
// generated code (Ice 1.1 encoding: little-endian numbers, sizes of one byte or 255 plus an int,
// strings as size plus UTF-8 bytes).
using System;
using System.Text;

namespace IceInternal
{
    public class BasicStream
    {
        private byte[] _b;
        private int _size;
        private int _pos;
        private int _startSeq = -1;
        private int _minSeqSize;

        public BasicStream()
        {
            _b = new byte[64];
        }

        internal BasicStream(byte[] data)
        {
            _b = data;
            _size = data.Length;
        }

        internal byte[] ToArray()
        {
            byte[] r = new byte[_size];
            Buffer.BlockCopy(_b, 0, r, 0, _size);
            return r;
        }

        public void pos(int n)
        {
            _pos = n;
        }

        private void expand(int n)
        {
            if (_pos + n > _b.Length)
                Array.Resize(ref _b, Math.Max(_b.Length * 2, _pos + n));
            if (_pos + n > _size)
                _size = _pos + n;
        }

        private void need(int n)
        {
            if (_pos + n > _size)
                throw new Ice.UnmarshalOutOfBoundsException();
        }

        public void writeByte(byte v)
        {
            expand(1);
            _b[_pos++] = v;
        }

        public byte readByte()
        {
            need(1);
            return _b[_pos++];
        }

        public void writeBool(bool v)
        {
            writeByte(v ? (byte)1 : (byte)0);
        }

        public bool readBool()
        {
            return readByte() != 0;
        }

        public void writeInt(int v)
        {
            expand(4);
            for (int i = 0; i < 4; ++i)
                _b[_pos++] = (byte)(v >> (8 * i));
        }

        public int readInt()
        {
            need(4);
            int v = 0;
            for (int i = 0; i < 4; ++i)
                v |= _b[_pos++] << (8 * i);
            return v;
        }

        public void writeLong(long v)
        {
            expand(8);
            for (int i = 0; i < 8; ++i)
                _b[_pos++] = (byte)(v >> (8 * i));
        }

        public long readLong()
        {
            need(8);
            long v = 0;
            for (int i = 0; i < 8; ++i)
                v |= (long)_b[_pos++] << (8 * i);
            return v;
        }

        public void writeSize(int v)
        {
            if (v > 254)
            {
                writeByte(255);
                writeInt(v);
            }
            else
            {
                writeByte((byte)v);
            }
        }

        public int readSize()
        {
            byte b = readByte();
            if (b != 255)
                return b;
            int v = readInt();
            if (v < 0)
                throw new Ice.UnmarshalOutOfBoundsException();
            return v;
        }

        // Reads a sequence size and checks that the bytes left can hold that many elements of at
        // least minSize bytes each; an enclosed sequence adds its minimum to the enclosing one.
        public int readAndCheckSeqSize(int minSize)
        {
            int sz = readSize();
            if (sz == 0)
                return 0;
            if (_startSeq == -1 || _pos > _startSeq + _minSeqSize)
            {
                _startSeq = _pos;
                _minSeqSize = sz * minSize;
            }
            else
            {
                _minSeqSize += sz * minSize;
            }
            if (_startSeq + _minSeqSize > _size)
                throw new Ice.UnmarshalOutOfBoundsException();
            return sz;
        }

        public void writeString(string v)
        {
            if (string.IsNullOrEmpty(v))
            {
                writeSize(0);
                return;
            }
            byte[] data = Encoding.UTF8.GetBytes(v);
            writeSize(data.Length);
            expand(data.Length);
            Buffer.BlockCopy(data, 0, _b, _pos, data.Length);
            _pos += data.Length;
        }

        public string readString()
        {
            int len = readSize();
            if (len == 0)
                return "";
            need(len);
            string s = Encoding.UTF8.GetString(_b, _pos, len);
            _pos += len;
            return s;
        }

        public void writeByteSeq(byte[] v)
        {
            int n = v == null ? 0 : v.Length;
            writeSize(n);
            if (n == 0)
                return;
            expand(n);
            Buffer.BlockCopy(v, 0, _b, _pos, n);
            _pos += n;
        }

        public byte[] readByteSeq()
        {
            int n = readAndCheckSeqSize(1);
            byte[] v = new byte[n];
            Buffer.BlockCopy(_b, _pos, v, 0, n);
            _pos += n;
            return v;
        }
    }
}
