using System.Collections;
using UnityEngine;

/// <summary>What a DynScirptBehaviour forwards to the script object behind it.</summary>
internal interface _6lUv
{
    GameObject gameObject { get; set; }
    DynScirptBehaviour _kXxW { get; set; }
    void _ZXR4();
    void _wDWi();
    void _sWY2();
    void _zuF0();
    void Update( float deltaTime );
    void _1Ayc();
    void _mZv4( bool flag );
    void _Xzhg( Vector2 value );
    void _qi6M( string methodName );
    void _NLSW( string methodName );
    void _ny8d( Hashtable table );
}
