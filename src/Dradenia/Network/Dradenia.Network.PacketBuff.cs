/*
 * Binary buffer that encodes and decodes RPC packets. It holds a fixed byte array, a count of
 * bytes written (m_PacketSize) and a single cursor (m_ReadOffset) that both writes and reads
 * advance. The typed writes check the new size against capacity, copy the value's bytes at the
 * cursor and advance size and cursor together; reads copy from the cursor and advance only the
 * cursor. A sender calls WritePackHeader, writes the payload, then calls WritePackSize to stamp
 * the total into the first two bytes. Instances can be recycled through a lock-guarded static
 * pool.
 */
namespace Dradenia.Network
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    //不同内存放置的定义
    public enum EMemoryLocation
    {
        MemoryInvalid,
        MemoryStack,
        MemoryPool
    }

    //默认的最大包存储容量和字节预留设定字      
    public class PacketBuff
    {
        //包的大小字段所占大小
        private const ushort c_ManagedPacketHeaderSize = 2;

        //池处理的个数极限预留
        private const int c_MaxPacketPoolSize = 10;

        //单个包体的默认大小
        public const int BUFFER_SIZE_DEFAULT = 60 * 1024;

        //包括自身规定的报头
        public RPCHeader m_Header = new RPCHeader();

        //在包处理过程中的额外信息传递
        public RPCContext m_Context = new RPCContext();

        // 包大小字段
        public ushort m_PacketSize;

        //当前写入数据的偏移
        private ushort m_ReadOffset;

        //包的容量大小
        private ushort m_Capacity;

        /// <summary>
        /// The constructor and SetData set this array and m_Capacity together, so its length
        /// matches the capacity that DestinationCheck compares against.
        /// </summary>
        public byte[] m_DataBuff;
        /// <summary>
        /// Scratch space for the bytes of the value being written. Every fixed-size write and
        /// WritePackSize overwrites it, so writes to one instance must not overlap across threads.
        /// </summary>
        private byte[] pBits;

        //是否需要资源的回收机制
        public bool m_bGarbageEnable = true;

        /// <summary>
        /// Capacity is a ushort, so a buffer holds at most 65535 bytes; the default of 61440 (60 *
        /// 1024) fits.
        /// </summary>
        public PacketBuff(ushort size)
        {
            m_DataBuff = new byte[size];
            m_Capacity = size;
        }

        /// <summary>
        ///默认构造默认的大小
        /// </summary>
        public PacketBuff()
            : this(PacketBuff.BUFFER_SIZE_DEFAULT)
        {
        }

        /// <summary>
        ///包的容器对象池栈
        /// </summary>
        static Stack<PacketBuff> m_Instance_Pool = new Stack<PacketBuff>();

        /// <summary>
        ///创建一个包，先从池里面找，池里面没有再新建
        /// </summary>
        /// <returns></returns>
        public static PacketBuff CreateInstance()
        {
            PacketBuff pack = null;
            // The static pool is shared by every caller of CreateInstance, ReleaseInstance and
            // ClearPool, so the pop happens under its lock.
            lock (m_Instance_Pool)
            {
                if (m_Instance_Pool.Count > 0)
                {
                    pack = m_Instance_Pool.Pop();
                    if (pack != null)
                    {
                        // Only the cursor, size and recycle flag are reset. The array bytes,
                        // header and context keep what the previous user left, and later writes
                        // overwrite them from the cursor.
                        pack.m_ReadOffset = 0;
                        pack.m_PacketSize = 0;

                        //一定要赋值，或者在调用的地方赋值，否则不能回收
                        pack.m_bGarbageEnable = true;
                    }
                }
            }
            // An empty pool falls through to a fresh default-size buffer, so the caller always
            // gets a non-null packet.
            if (pack == null)
            {
                pack = new PacketBuff(BUFFER_SIZE_DEFAULT);
            }
            return pack;
        }

        //返回包的实例
        public static void ReleaseInstance(PacketBuff buff)
        {
            //池里的个数超过了极限
            if (m_Instance_Pool.Count > c_MaxPacketPoolSize)
            {
                // With more than c_MaxPacketPoolSize (10) buffers pooled, the packet is not kept.
                // A pool holding exactly 10 still accepts one more, so it tops out at 11.
                buff = null;
                return;
            }
            //包的容量和设定的值不一致
            if (buff.m_DataBuff.Length != BUFFER_SIZE_DEFAULT)
            {
                // Only default-size buffers are pooled. A buffer enlarged by SetData or built with
                // another size is left to the garbage collector.
                buff = null;
                return;
            }
            lock (m_Instance_Pool)
            {
                // The Contains test keeps one instance from being pooled twice, which would hand
                // it to two callers of CreateInstance; a repeat release only logs.
                if (m_Instance_Pool.Contains(buff) == false)
                {
                    m_Instance_Pool.Push(buff);
                    buff = null;
                }
                else
                {
                    Logger.LogInfo("PacketBuff Pool Warning:Instance pool contains PacketBuff");
                }
            }
        }

        /// <summary>
        /// 清理池数量
        /// </summary>
        public static void ClearPool()
        {
            // Drops every pooled buffer. Packets already handed out are unaffected and can still
            // be released back later.
            lock (m_Instance_Pool)
            {
                m_Instance_Pool.Clear();
            }
        }

        //得到包的容量
        public ushort GetCapacity()
        {
            return m_Capacity;
        }

        //得到包体大小
        public ushort GetSize()
        {
            // Counts the bytes written since the last reset; once WritePackHeader has run, this
            // includes the 2-byte size field at the front.
            return m_PacketSize;
        }

        //set the size of the packetbuffer
        public void SetSize(ushort _size)
        {
            // Sets only the size; the cursor is not moved, so later writes still land at
            // m_ReadOffset.
            m_PacketSize = _size;
        }

        //设置当前操作光标的偏移
        public void SetCursor(ushort _size)
        {
            // Moves the one cursor shared by reads and writes; size is untouched. SetData leaves
            // the cursor where it was, so decoding received data starts from wherever this puts
            // it.
            m_ReadOffset = _size;
        }

        //size：数据的大小
        private void UpDateSize(ushort size)
        {
            // Size and cursor advance by the same amount. They stay equal while a packet is built
            // sequentially after WritePackHeader, and drift apart once SetCursor moves the cursor
            // elsewhere.
            m_PacketSize += size;
            m_ReadOffset += size;
        }

        private void DestinationCheck(ushort _dataLength)
        {
            // Compares the size after the write with capacity, using m_PacketSize rather than the
            // cursor. Example: at size 61438 in a 61440-byte buffer, a 4-byte write gives 61442
            // and throws, while a 2-byte write fits exactly.
            ushort Size = (ushort)(m_PacketSize + _dataLength);

            if (Size > m_Capacity)
            {
                // The message carries the RPC ID from the current header, which WritePackHeader
                // set, to identify the message being built.
                throw new ArgumentOutOfRangeException("Warning W0004:Out Of Range.RPCID:" + m_Header.m_RPCID);
            }
        }

        //check a count read from the packet against the data remaining in the buffer
        private void CountCheck(uint _count)
        {
            // The count is in elements but is compared with the bytes left after the cursor; since
            // each element takes at least one byte, a larger count cannot be met. Example: array
            // length 61440, cursor 61000, count 500 exceeds the 440 bytes left and throws. The
            // first test keeps the subtraction from going negative.
            if (m_ReadOffset > m_DataBuff.Length || _count > m_DataBuff.Length - m_ReadOffset)
            {
                throw new ArgumentOutOfRangeException("Warning R0004:Out Of Range.RPCID:" + m_Header.m_RPCID);
            }
        }

        public byte[] GetData()
        {
            // Returns the live array, not a copy. Its length is the capacity, and only the first
            // GetSize() bytes hold packet data.
            return m_DataBuff;
        }

        public void SetData(byte[] buff, ushort size, ushort capacity)
        {
            // The array is replaced only when size exceeds the current capacity, and then by a new
            // array of capacity bytes, which must be at least size for the copy below to fit.
            // Otherwise the existing array is reused and the capacity argument is ignored.
            if (size > m_Capacity)
            {
                m_DataBuff = new byte[capacity];
                m_Capacity = capacity;
            }

            // Copies the first size bytes and sets the size; the cursor keeps its old value.
            System.Array.Copy(buff, 0, m_DataBuff, 0, size);
            m_PacketSize = size;
        }

        public void Write(byte[] val, int offset, int size)
        {
            // Raw copy from the start of val to an absolute offset. There is no capacity check,
            // and neither size nor cursor changes, so the bytes count toward the packet only if
            // the caller adjusts them.
            Array.Copy(val, 0, m_DataBuff, offset, size);
        }

        public void Write(byte[] val)
        {
            // Layout is a 4-byte uint length followed by the raw bytes; a 3-byte array takes 7
            // bytes. The prefix goes through Write(uint), so it is capacity-checked and counted
            // before the body.
            Write((uint)val.Length);
            Logger.LogInfo("Hello ar!!!!!the lenght of the buffer writing is" + val.Length);
            DestinationCheck((ushort)val.Length);
            Array.Copy(val, 0, m_DataBuff, m_ReadOffset, (ushort)val.Length);
            // val.Length * sizeof(byte) is simply the length in bytes, so size and cursor move
            // past the copied body.
            UpDateSize((ushort)(val.Length * sizeof(byte)));
        }

        public void Read(out byte[] val)
        {
            uint size = 0;
            // The 4-byte length comes first, matching the layout Write(byte[]) produces.
            Read(ref size);
            Logger.LogInfo("The size of downloaded image is" + size);
            // The length is checked against the bytes after the cursor before allocating, so a bad
            // prefix throws instead of allocating a large array.
            CountCheck(size);
            val = new byte[size];
            Array.Copy(m_DataBuff, m_ReadOffset, val, 0, size);
            // Advances only the cursor; reads never change m_PacketSize.
            m_ReadOffset += (ushort)size;
        }

        /// <summary>
        ///把一个字符串写进包（小尾对齐，以字为单位写入字符串）
        /// </summary>
        public void WriteLittleUniNull(string str)
        {
            if (str == null)
            {
                // null is written like an empty string, so it reads back as empty, not null.
                str = string.Empty;
            }
            ushort strSize = (ushort)str.Length;

            // Encoding.Unicode is UTF-16 little-endian with two bytes per char, and GetBytes adds
            // no byte-order mark; "ab" becomes 4 bytes. No terminator is added: the length is
            // carried by the prefix that Write(string) writes.
            pBits = Encoding.Unicode.GetBytes(str);
            pBits.CopyTo(m_DataBuff, m_ReadOffset);

            // Advances by Length * 2, which equals the number of bytes GetBytes produced.
            UpDateSize((ushort)(strSize * sizeof(ushort)));
        }

        public void WritePackHeader(ushort rpcID)
        {
            // Starts at offset 2 so bytes 0 and 1 stay free for the size that WritePackSize stamps
            // in later. Resetting size to 2 as well discards whatever the buffer held before.
            m_ReadOffset = c_ManagedPacketHeaderSize;
            m_PacketSize = c_ManagedPacketHeaderSize;
            m_Header.m_Reserved = 0;
            m_Header.m_RPCID = rpcID;
            // The header adds 6 bytes (uint reserved, ushort RPC ID), bringing the size to 8
            // before the context.
            Write(m_Header);
            // The context written is the one on Main.instance, not this packet's m_Context field.
            Write(Main.instance.m_Context);
        }

        public void WritePackSize()
        {
            // Call this after the last write. It copies the current size, which includes these two
            // bytes, into offsets 0 and 1 without moving cursor or size. A 300-byte packet stamps
            // 2C 01 on a little-endian host.
            pBits = BitConverter.GetBytes(m_PacketSize);
            m_DataBuff[0] = pBits[0];
            m_DataBuff[1] = pBits[1];
        }

        /// <summary>
        ///bool
        /// </summary>
        public void Write(bool val)
        {
            // A bool is one byte, 1 for true and 0 for false, written through Write(byte) so it is
            // capacity-checked.
            Write((byte)(val ? 1 : 0));
        }

        /// <summary>
        ///bool？
        /// </summary>
        public void Read(ref bool val)
        {
            byte var = 0;
            Read(ref var);
            // Only byte value 1 reads as true; 0 and any other value read as false.
            val = (var == 1 ? true : false);
        }

        /// <summary>
        ///bool
        /// </summary>
        public void Write(List<bool> val)
        {
            // Lists are a 4-byte uint count followed by the elements; three bools take 4 + 3 = 7
            // bytes.
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///bool？
        /// </summary>
        public void Read(ref List<bool> val)
        {
            // The target list must be non-null and is emptied first, so none of its old contents
            // survive the read.
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                bool _var = false;
                Read(ref _var);
                // Inserting at i into the cleared list appends, keeping wire order.
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///bool
        /// </summary>
        public void Write(Dictionary<uint, bool> val)
        {
            // A count, then key and value pairs in the dictionary's enumeration order; two entries
            // take 4 + 2 * (4 + 1) = 14 bytes.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, bool> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///bool？
        /// </summary>
        public void Read(ref Dictionary<uint, bool> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                bool _var = false;
                Read(ref _var);
                // A repeated key keeps the first value and only logs. The value has already been
                // read, so the cursor stays aligned with the next entry.
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///string
        /// </summary>
        public void Write(string val)
        {
            // Layout is a ushort char count followed by UTF-16 chars; "hi" takes 2 + 4 = 6 bytes,
            // and null or empty take 2 bytes.
            ushort size = (ushort)(val == null ? 0 : val.Length);
            Write(size);
            WriteLittleUniNull(val);
        }

        /// <summary>
        ///string？
        /// </summary>
        public void Read(ref string val)
        {
            ushort size = 0;
            Read(ref size);
            UnicodeEncoding uc = new UnicodeEncoding();
            // Decodes size * 2 bytes as UTF-16 little-endian; a count that runs past the array
            // makes GetString throw ArgumentOutOfRangeException.
            val = uc.GetString(m_DataBuff, m_ReadOffset, size * 2);
            // The cursor advances by 2 per char, matching WriteLittleUniNull.
            m_ReadOffset += (ushort)(size * 2);
        }

        /// <summary>
        ///string
        /// </summary>
        public void Write(List<string> val)
        {
            // Each element is a full Write(string), so an element costs 2 bytes plus 2 per char.
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///string？
        /// </summary>
        public void Read(ref List<string> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            // Each string needs at least its 2-byte prefix, so the element count can be compared
            // with the bytes left.
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                string _var = string.Empty;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///string
        /// </summary>
        public void Write(Dictionary<uint, string> val)
        {
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, string> content in val)
            {
                Write(content.Key);
                // Each entry is a 4-byte key then a length-prefixed string; a null value is
                // written as empty.
                Write(content.Value);
            }
        }

        /// <summary>
        ///string？
        /// </summary>
        public void Read(ref Dictionary<uint, string> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                // The initial value does not matter: Read(ref string) always assigns.
                string _var = string.Empty;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///byte
        /// </summary>
        public void Write(byte val)
        {
            // Checks for one byte of room, stores at the cursor, then advances size and cursor by
            // one.
            DestinationCheck(1);
            m_DataBuff[m_ReadOffset] = val;
            UpDateSize(1);
        }

        /// <summary>
        ///byte？
        /// </summary>
        public void Read(ref byte val)
        {
            // There is no range check of its own; a cursor past the array end makes the indexer
            // throw IndexOutOfRangeException.
            val = m_DataBuff[m_ReadOffset];
            m_ReadOffset++;
        }

        /// <summary>
        ///byte
        /// </summary>
        public void Write(List<byte> val)
        {
            // This gives the same count-then-bytes layout as Write(byte[]), one byte at a time.
            // Data from either can be read by Read(ref List<byte>) or Read(out byte[]).
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///byte？
        /// </summary>
        public void Read(ref List<byte> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            // Here the check is exact, since each element is one byte.
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                byte _var = 0;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///byte
        /// </summary>
        public void Write(Dictionary<uint, byte> val)
        {
            // Three entries take 4 + 3 * (4 + 1) = 19 bytes.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, byte> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///byte？
        /// </summary>
        public void Read(ref Dictionary<uint, byte> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                byte _var = 0;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///ushort
        /// </summary>
        public void Write(ushort val)
        {
            // Two bytes from BitConverter in the host byte order; on a little-endian host 0x1234
            // is stored as 34 12.
            DestinationCheck(2);
            pBits = BitConverter.GetBytes(val);
            pBits.CopyTo(m_DataBuff, m_ReadOffset);
            UpDateSize(2);
        }

        /// <summary>
        ///ushort？
        /// </summary>
        public void Read(ref ushort val)
        {
            // Reads the two bytes at the cursor in the same host order Write(ushort) used, then
            // steps 2.
            val = BitConverter.ToUInt16(m_DataBuff, m_ReadOffset);
            m_ReadOffset += 2;
        }

        /// <summary>
        ///ushort
        /// </summary>
        public void Write(List<ushort> val)
        {
            // Three values take 4 + 3 * 2 = 10 bytes.
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///ushort？
        /// </summary>
        public void Read(ref List<ushort> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                ushort _var = 0;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///ushort
        /// </summary>
        public void Write(Dictionary<uint, ushort> val)
        {
            // Each entry is 6 bytes: a 4-byte key then the 2-byte value.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, ushort> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///ushort？
        /// </summary>
        public void Read(ref Dictionary<uint, ushort> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                ushort _var = 0;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///uint
        /// </summary>
        public void Write(uint val)
        {
            // Every count prefix for lists, dictionaries and byte arrays, and every dictionary
            // key, goes through this 4-byte write.
            DestinationCheck(4);
            pBits = BitConverter.GetBytes(val);
            pBits.CopyTo(m_DataBuff, m_ReadOffset);
            UpDateSize(4);
        }

        /// <summary>
        ///uint？
        /// </summary>
        public void Read(ref uint val)
        {
            // Prefixes and keys are read back through here, 4 bytes at the cursor.
            val = BitConverter.ToUInt32(m_DataBuff, m_ReadOffset);
            m_ReadOffset += 4;
        }

        /// <summary>
        ///uint
        /// </summary>
        public void Write(List<uint> val)
        {
            // Three values take 4 + 3 * 4 = 16 bytes.
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///uint？
        /// </summary>
        public void Read(ref List<uint> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint _var = 0;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///uint
        /// </summary>
        public void Write(Dictionary<uint, uint> val)
        {
            // Each entry is 8 bytes, key then value.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, uint> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///uint？
        /// </summary>
        public void Read(ref Dictionary<uint, uint> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                uint _var = 0;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///ulong
        /// </summary>
        public void Write(ulong val)
        {
            // Eight bytes in host order, so a list of n values takes 4 + 8n bytes.
            DestinationCheck(8);
            pBits = BitConverter.GetBytes(val);
            pBits.CopyTo(m_DataBuff, m_ReadOffset);
            UpDateSize(8);
        }

        /// <summary>
        ///ulong？
        /// </summary>
        public void Read(ref ulong val)
        {
            val = BitConverter.ToUInt64(m_DataBuff, m_ReadOffset);
            m_ReadOffset += 8;
        }

        /// <summary>
        ///ulong
        /// </summary>
        public void Write(List<ulong> val)
        {
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///ulong？
        /// </summary>
        public void Read(ref List<ulong> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                ulong _var = 0;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///ulong
        /// </summary>
        public void Write(Dictionary<uint, ulong> val)
        {
            // Each entry is 12 bytes: a 4-byte key and an 8-byte value.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, ulong> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///ulong？
        /// </summary>
        public void Read(ref Dictionary<uint, ulong> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                ulong _var = 0;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///Int16
        /// </summary>
        public void Write(Int16 val)
        {
            // Same two-byte layout as ushort; only the reading side differs, so a value written as
            // ushort 65535 reads back here as -1.
            DestinationCheck(2);
            pBits = BitConverter.GetBytes(val);
            pBits.CopyTo(m_DataBuff, m_ReadOffset);
            UpDateSize(2);
        }

        /// <summary>
        ///Int16？
        /// </summary>
        public void Read(ref Int16 val)
        {
            val = BitConverter.ToInt16(m_DataBuff, m_ReadOffset);
            m_ReadOffset += 2;
        }

        /// <summary>
        ///Int16
        /// </summary>
        public void Write(List<Int16> val)
        {
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///Int16？
        /// </summary>
        public void Read(ref List<Int16> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                Int16 _var = 0;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///Int16
        /// </summary>
        public void Write(Dictionary<uint, Int16> val)
        {
            // Each entry is 6 bytes.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, Int16> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///Int16？
        /// </summary>
        public void Read(ref Dictionary<uint, Int16> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                Int16 _var = 0;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///Int32
        /// </summary>
        public void Write(Int32 val)
        {
            // An int argument picks this overload and a uint argument picks Write(uint); both use
            // the same 4-byte layout.
            DestinationCheck(4);
            pBits = BitConverter.GetBytes(val);
            pBits.CopyTo(m_DataBuff, m_ReadOffset);
            UpDateSize(4);
        }

        /// <summary>
        ///Int32？
        /// </summary>
        public void Read(ref Int32 val)
        {
            // Signed 4-byte read; a uint 4294967295 written by Write(uint) reads here as -1.
            val = BitConverter.ToInt32(m_DataBuff, m_ReadOffset);
            m_ReadOffset += 4;
        }

        /// <summary>
        ///Int32
        /// </summary>
        public void Write(List<Int32> val)
        {
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///Int32？
        /// </summary>
        public void Read(ref List<Int32> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                Int32 _var = 0;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///Int32
        /// </summary>
        public void Write(Dictionary<uint, Int32> val)
        {
            // Each entry is 8 bytes.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, Int32> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///Int32？
        /// </summary>
        public void Read(ref Dictionary<uint, Int32> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                Int32 _var = 0;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///Int64
        /// </summary>
        public void Write(Int64 val)
        {
            // A long argument lands here; eight bytes in host order.
            DestinationCheck(8);
            pBits = BitConverter.GetBytes(val);
            pBits.CopyTo(m_DataBuff, m_ReadOffset);
            UpDateSize(8);
        }

        /// <summary>
        ///Int64？
        /// </summary>
        public void Read(ref Int64 val)
        {
            val = BitConverter.ToInt64(m_DataBuff, m_ReadOffset);
            m_ReadOffset += 8;
        }

        /// <summary>
        ///Int64
        /// </summary>
        public void Write(List<Int64> val)
        {
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///Int64？
        /// </summary>
        public void Read(ref List<Int64> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                Int64 _var = 0;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///Int64
        /// </summary>
        public void Write(Dictionary<uint, Int64> val)
        {
            // Each entry is 12 bytes.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, Int64> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///Int64？
        /// </summary>
        public void Read(ref Dictionary<uint, Int64> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                Int64 _var = 0;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///float
        /// </summary>
        public void Write(float val)
        {
            // Four bytes of the IEEE 754 single-precision bit pattern, which BitConverter
            // round-trips bit for bit.
            DestinationCheck(4);
            pBits = BitConverter.GetBytes(val);
            pBits.CopyTo(m_DataBuff, m_ReadOffset);
            UpDateSize(4);
        }

        /// <summary>
        ///float？
        /// </summary>
        public void Read(ref float val)
        {
            // Reads the 4-byte pattern back without any numeric conversion.
            val = BitConverter.ToSingle(m_DataBuff, m_ReadOffset); ;
            m_ReadOffset += 4;
        }

        /// <summary>
        ///float
        /// </summary>
        public void Write(List<float> val)
        {
            // n values take 4 + 4n bytes.
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///float？
        /// </summary>
        public void Read(ref List<float> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                float _var = 0.0f;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///float
        /// </summary>
        public void Write(Dictionary<uint, float> val)
        {
            // Each entry is 8 bytes.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, float> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///float？
        /// </summary>
        public void Read(ref Dictionary<uint, float> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                float _var = 0.0f;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///Double
        /// </summary>
        public void Write(Double val)
        {
            // Eight bytes of the IEEE 754 double-precision bit pattern in host order.
            DestinationCheck(8);
            pBits = BitConverter.GetBytes(val);
            pBits.CopyTo(m_DataBuff, m_ReadOffset);
            UpDateSize(8);
        }

        /// <summary>
        ///Double？
        /// </summary>
        public void Read(ref Double val)
        {
            val = BitConverter.ToDouble(m_DataBuff, m_ReadOffset);
            m_ReadOffset += 8;
        }

        /// <summary>
        ///Double
        /// </summary>
        public void Write(List<Double> val)
        {
            // n values take 4 + 8n bytes.
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///Double？
        /// </summary>
        public void Read(ref List<Double> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                Double _var = 0;
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///Double
        /// </summary>
        public void Write(Dictionary<uint, Double> val)
        {
            // Each entry is 12 bytes.
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, Double> content in val)
            {
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///Double？
        /// </summary>
        public void Read(ref Dictionary<uint, Double> val)
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                Double _var = 0;
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }

        /// <summary>
        ///NetObject？
        /// </summary>
        public void Read(ref NetObject val)
        {
            // For a NetObject variable this non-generic overload wins over Read<T>. With null it
            // reads nothing and leaves the cursor; otherwise the object's own Read decides what to
            // consume.
            if (val != null)
            {
                val.Read(this);
            }
        }

        /// <summary>
        ///数据的写结构化
        /// </summary>
        public void Write<T>(T data)
        {
            // Used for objects that serialize themselves. T must implement IPacketBuff or the cast
            // throws InvalidCastException, and the object's Write calls back into this buffer for
            // its fields.
            if (data == null)
            {
                throw new NullReferenceException("Error:W0001.RPCID:" + m_Header.m_RPCID);
            }
            ((IPacketBuff)data).Write(this);
        }

        /// <summary>
        ///数据的读结构化
        /// </summary>
        public void Read<T>(ref T data)
        {
            // Fills an existing object rather than creating one, so the caller must allocate it
            // first; null throws before any byte is read.
            if (data == null)
            {
                throw new NullReferenceException("Error R0001:read object is null.RPCID:" + m_Header.m_RPCID);
            }
            ((IPacketBuff)data).Read(this);
        }

        /// <summary>
        ///批量写结构化
        /// </summary>
        /// <typeparam name=”T”></typeparam>
        /// <param name=”data”></param>
        public void Write<T>(List<T> data)
        {
            // Each element goes through Write<T>(T), so a null element throws and every element
            // must implement IPacketBuff.
            uint Size = (uint)data.Count;
            Write(Size);
            for (int i = 0; i < Size; i++)
            {
                Write(data[i]);
            }
        }

        /// <summary>
        ///批量读结构化
        /// </summary>
        /// <typeparam name=”T”></typeparam>
        /// <param name=”val”></param>
        public void Read<T>(ref List<T> val) where T : new()
        {
            // Each element is created with new T() and filled through Read<T>, so T needs a
            // parameterless constructor and must implement IPacketBuff.
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                T _var = new T();
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///块写NetObject
        /// </summary>
        /// <typeparam name=”T”></typeparam>
        /// <param name=”val”></param>
        public void WriteNetobject<T>(List<T> val)
        {
            // Same layout as Write<T>(List<T>): a uint count, then each element's own Write.
            uint size = (uint)val.Count;
            Write(size);
            for (int i = 0; i < size; i++)
            {
                Write(val[i]);
            }
        }

        /// <summary>
        ///块读NetObject
        /// </summary>
        /// <typeparam name=”T”></typeparam>
        /// <param name=”val”></param>
        public void ReadNetobject<T>(ref List<T> val) where T : new()
        {
            // Builds each element with new T() and reads it through Read<T>, as Read<T>(ref
            // List<T>) does. CreateObject is not involved, so the element type is fixed by T, not
            // by class IDs in the data.
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                T _var = new T();
                Read(ref _var);
                val.Insert(i, _var);
            }
        }

        /// <summary>
        ///写结构化
        /// </summary>
        /// <typeparam name=”T”></typeparam>
        /// <param name=”val”></param>
        public void Write<T>(Dictionary<uint, T> val)
        {
            uint size = (uint)val.Count;
            Write(size);
            foreach (KeyValuePair<uint, T> content in val)
            {
                // Each entry is a uint key followed by the value's own serialization; a null value
                // throws from Write<T>.
                Write(content.Key);
                Write(content.Value);
            }
        }

        /// <summary>
        ///读结构化
        /// </summary>
        /// <typeparam name=”T”></typeparam>
        /// <param name=”val”></param>
        public void Read<T>(ref Dictionary<uint, T> val) where T : new()
        {
            val.Clear();
            uint size = 0;
            Read(ref size);
            CountCheck(size);
            for (int i = 0; i < size; i++)
            {
                uint key = 0;
                Read(ref key);
                // A fresh T is built and read for every entry, even one with a repeated key whose
                // value is dropped, so the cursor still moves past it.
                T _var = new T();
                Read(ref _var);
                if (val.ContainsKey(key))
                {
                    Logger.LogInfo("Key Repeat.Key=" + key);
                }
                else
                {
                    val.Add(key, _var);
                }
            }
        }
    }
}
