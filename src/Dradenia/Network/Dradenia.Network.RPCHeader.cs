/*
 * Serializes the fixed packet header as a 4-byte reserved uint followed by the 2-byte RPC ID, read
 * back in the same order; WritePackHeader writes it right after the size field.
 */
namespace Dradenia.Network
{
    public class RPCHeader : IPacketBuff
    {
        public uint m_Reserved;                       ////预留
        public ushort m_RPCID;                       ////为了添加自定义的报头，防止将来报头改变时出错（将其保留）
        
        public RPCHeader()
        {
        }

        public void Write(PacketBuff buff)
        {
            buff.Write(m_Reserved);
            buff.Write(m_RPCID);
        }

        public void Read(PacketBuff buff)
        {
            buff.Read(ref m_Reserved);
            buff.Read(ref m_RPCID);
        }
    }
}
