/*
 * Base class for replicated objects; each carries a class ID, an instance ID and an init mask.
 * Read expects the caller to have set m_ClassID already. It reads the instance ID, registers this
 * object with RPCNetMgr under that ID, then calls ReadMask and UpdateAttribute, which subclasses
 * can override to read their own fields. CreateObject maps a class ID read from the wire to the
 * subclass to build before Read runs.
 */
namespace Dradenia.Network
{
    public class NetObject : IPacketBuff
    {
        public ushort m_ClassID;
        public RPCNetID m_Instance = new RPCNetID();
        public RPCMask m_InitMask = new RPCMask();

        public NetObject()
        {
        }

        //write the buffer
        public void Write(PacketBuff buff)
        {
            // The class ID goes first, but Read does not consume it. On the receiving side the
            // caller reads it to pick the subclass before Read runs.
            buff.Write(m_ClassID);
            buff.Write<RPCNetID>(m_Instance);
            buff.Write<RPCMask>(m_InitMask);
        }

        //read
        public void Read(PacketBuff buff)
        {
            // A zero class ID means nothing is read, so the cursor stays in front of the instance
            // ID.
            if (m_ClassID == 0)
            {
                Logger.LogInfo("RPC Warning:NetObject Read:null object,classId=0");
                return;
            }
            buff.Read<RPCNetID>(ref m_Instance);
            if (m_Instance.IsValid())
            {
                // With a valid ID the manager ends up holding this object under it. A missing
                // entry is added, and any other registered object, of whatever class, is destroyed
                // first. If this same object is already registered, nothing changes.
                NetObject ins = RPCNetMgr.GetInstance().FindObject(m_Instance);

                if (ins == null)
                {
                    RPCNetMgr.GetInstance().AddObject(this, m_Instance);
                }
                else if (ins.m_ClassID != m_ClassID || ins != this)
                {
                    //如果同一个ID，但是包内的对象和管理器里的类型不匹配
                    RPCNetMgr.GetInstance().DestoryObject(ins);
                    RPCNetMgr.GetInstance().AddObject(this, m_Instance);
                }
            }

            //read the mask
            ReadMask(buff);

            //after read call updateDate
            UpdateAttribute(buff);
        }

        /// <summary>
        ///创建一个对象
        /// </summary>
        /// <returns></returns>
        public static NetObject CreateObject(uint _clsID)
        {
            NetObject retObj = null;

            // Example: 40900 yields a new SGChat; any ID not listed logs a warning and returns
            // null.
            switch (_clsID)
            {

                case 35000:
                    retObj = new AccServantDpy();
                    break;

                case 40900:
                    retObj = new SGChat();
                    break;

                default:
                    retObj = null;
                    Logger.LogWarning("ClassID:" + _clsID + "is not define");
                    break;
            }

            return retObj;
        }

        //data processing
        public virtual void Process(ushort rpc_id, PacketBuff rpc)
        {
        }

        //update attribute
        public virtual void UpdateAttribute(PacketBuff buff)
        {
        }

        //send mask
        public virtual void SendRequest(RPCMask mask)
        {
        }

        //write mask
        public virtual void WriteMask(PacketBuff buff, RPCMask mask)
        {
        }

        //read mask
        public virtual void ReadMask(PacketBuff buff)
        {
            // The base reads only the init mask; overrides that read more must follow the order
            // the sender writes.
            buff.Read<RPCMask>(ref m_InitMask);
        }
    }
}
