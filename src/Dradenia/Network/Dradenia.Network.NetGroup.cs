/*
 * Decodes a group of network objects from a packet. Read takes the group's class ID, group ID and
 * init mask, then a ushort child count. For each child it reads a class ID, builds the matching
 * NetObject subclass through NetObject.CreateObject, and lets that object read its own fields from
 * the same buffer. The children stay in list order and are reached by index through GetChild; Add
 * and Clear change the list directly.
 */
namespace Dradenia.Network
{
    using System.Collections.Generic;

    public class NetGroup : IPacketBuff
    {
        private ushort m_ClassID;
        private RPCNetID m_GroupID = new RPCNetID();
        private RPCMask m_InitMask = new RPCMask();
        /// <summary>
        /// Children in the order they were decoded or added; both GetChild overloads index into
        /// this list.
        /// </summary>
        private List<NetObject> m_NetObjectList = new List<NetObject>();

        public NetGroup()
        {

        }

        public void Read(PacketBuff buff)
        {
            // The order must match the sender's layout. The group ID and mask must already exist
            // because the generic Read fills an existing instance rather than creating one.
            buff.Read(ref m_ClassID);
            buff.Read<RPCNetID>(ref m_GroupID);
            buff.Read<RPCMask>(ref m_InitMask);
            ushort count = 0;
            buff.Read(ref count);

            for (int i = 0; i < count; i++)
            {
                // m_ClassID is reused to hold each child's class ID, so after the loop it holds
                // the last child's ID, or the group's own ID when count is 0.
                m_ClassID = 0;
                buff.Read(ref m_ClassID);

                // An ID that CreateObject does not list gives null here. Read(ref NetObject) then
                // reads nothing for that child and a null entry is stored.
                NetObject Ins = NetObject.CreateObject(m_ClassID);
                buff.Read(ref Ins);
                // The list is not cleared first, so on a group that already has children,
                // inserting at i puts the newly read children ahead of the old ones, in wire
                // order.
                m_NetObjectList.Insert(i, Ins);
            }
        }

        public void Write(PacketBuff buff)
        {
        }

        /// <summary>
        ///得到成员数量
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        {
            return m_NetObjectList.Count;
        }

        /// <summary>
        ///强引转一个子对象，并返回对象引用
        /// </summary>
        /// <typeparam name=”T”></typeparam>
        /// <param name=”_index”></param>
        /// <returns></returns>
        public T GetChild<T>(int _index) where T : NetObject
        {
            if (_index < GetCount())
            {
                // A child that is not a T makes the cast throw InvalidCastException, which the
                // catch turns into null. A null return therefore means either an index out of
                // range or a wrong type.
                try
                {
                    return (T)m_NetObjectList[_index];
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        ///得到一个子对象的引用
        /// </summary>
        /// <param name=”_index”></param>
        /// <returns></returns>
        public NetObject GetChild(int _index)
        {
            NetObject bj = null;
            if (_index < GetCount())
            {
                bj = m_NetObjectList[_index];
            }
            return bj;
        }

        /// <summary>
        ///加一个对象
        /// </summary>
        /// <param name=”_Ins”></param>
        public void Add(NetObject _Ins)
        {
            m_NetObjectList.Add(_Ins);
        }

        /// <summary>
        ///清空对象成员
        /// </summary>
        public void Clear()
        {
            m_NetObjectList.Clear();
        }
    }
}
