/*
 * Wraps either a runtime Type or a script SType in one CLType handle, with implicit conversions
 * both ways. Conversions into CLType go through two static caches, so converting the same Type or
 * SType twice yields the same instance, and reference equality between handles follows type
 * identity. MethodCache is a separate holder for one reflected method and two flags about it.
 */
namespace CSLE
{
    using System;
    using System.Collections.Generic;


    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public class MethodCache
    {

           // 缓存反射的方法
           public System.Reflection.MethodInfo info;

           //缓存失败,用于记录反射没有成功的方法
           public bool cachefail;

           /// <summary>
           /// 计算太慢
           /// </summary>
           public bool slow; // this method slow so directly cache it
    }
    

  [System.Reflection.ObfuscationAttribute(Exclude = true)]
  public  class CLType
    {
        /// <summary>
        /// Only one of type and stype is set, by whichever constructor ran; ToString, Name and
        /// NameSpace check type first and fall back to stype.
        /// </summary>
        private Type type; // if type is not null it is a cs type
        private SType stype; // stype is not null if it is a extend script type
        private CLType(Type type)
        {
            this.type = type;
        }


        private CLType(SType type)
        {
            this.stype = type;
        }

        static Dictionary<Type, CLType> types = new Dictionary<Type, CLType>() ;
        static Dictionary<SType, CLType> stypes =new Dictionary<SType, CLType>() ;

        public override string ToString()
        {

            if(this.type!=null)
                return this.type.ToString();
            return this.stype.ToString();
        }

        public string Name
        {
            get
            {
                if (this.type != null)
                    return this.type.Name;
                return this.stype.Name;
            }
        }

        public string NameSpace
        {
            get
            {
                if (this.type != null)
                    return this.type.Namespace;
                return this.stype.Namespace;
            }
        }
        public static implicit operator Type(CLType m) 
        {

            // A null handle converts to a null Type rather than throwing, and a handle built from
            // an SType also converts to a null Type.
            if (m == null)
                return null;
            return m.type;
        }

        public static implicit operator SType(CLType m)
        {
            if (m == null)
                return null;
            return m.stype;
        }


        public static implicit operator CLType(Type type)
        {
            CLType ct = null;
            // A null argument makes TryGetValue throw ArgumentNullException, so null never gets a
            // cached handle.
            if (types.TryGetValue(type, out ct) == true)
                return ct;

            var r = new CLType(type);
            types[type] = r;
            return r;
     
        }
        public static implicit operator CLType(SType type)
        {
            CLType ct = null;
            if (stypes.TryGetValue(type, out ct) == true)
                return ct;

            var r = new CLType(type);
            stypes[type] = r;
            return r;
            
        }


    }
}
