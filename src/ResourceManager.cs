using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Loads the game's resources by name: sounds, images, effects and prefabs. This client has no
/// downloaded bundles, so everything comes from Resources.
/// </summary>
public class ResourceManager
{
    public enum BundleType
    {
        Csv,
    }

    public enum PackageType
    {
        Login,
        Main,
    }

    public class _IAKv
    {
    }

    private static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

    public static void Init()
    {
        sounds.Clear();
        Logger.LogInfo( "ResourceManager init" );
    }

    /// <summary>No bundle is loaded on this client.</summary>
    public static AssetBundle GetBundle( BundleType type )
    {
        return null;
    }

    /// <summary>A prefab replaced by a downloaded bundle; none is, so Resources is used.</summary>
    public static GameObject _cNsi( string name )
    {
        return null;
    }

    public static byte[] _dUEo( byte[] bytes )
    {
        return bytes;
    }

    /// <summary>A sound by name from Resources/Sound, cached; null when absent.</summary>
    public static AudioClip _z_sS( string name )
    {
        AudioClip clip;
        if ( !sounds.TryGetValue( name, out clip ) || clip == null )
        {
            clip = Resources.Load( "Sound/" + name ) as AudioClip;
            if ( clip != null )
            {
                sounds[name] = clip;
            }
        }
        return clip;
    }

    public static Texture LoadTextureFormBytes( byte[] bytes )
    {
        Texture2D texture = new Texture2D( 2, 2 );
        texture.LoadImage( bytes );
        return texture;
    }

    public static void LoadImage( string path, string file, UITexture tex )
    {
        LoadImage( path, file, tex, new Rect( 0f, 0f, 1f, 1f ), false, false, null, null );
    }

    /// <summary>Puts the image Resources/&lt;path&gt;/&lt;file&gt; on the texture; gray tints it black.</summary>
    public static void LoadImage( string path, string file, UITexture tex, Rect uv, bool gray, bool pixelPerfect, System.Action onLoaded, System.Action onFailed )
    {
        Texture texture = Resources.Load( path + "/" + Path.GetFileNameWithoutExtension( file ) ) as Texture;
        if ( texture == null || tex == null )
        {
            Logger.LogWarning( "LoadImage failed:" + path + "/" + file );
            if ( onFailed != null )
            {
                onFailed();
            }
            return;
        }
        tex.mainTexture = texture;
        tex.uvRect = uv;
        tex.color = gray ? Color.black : Color.white;
        if ( pixelPerfect )
        {
            tex.MakePixelPerfect();
        }
        if ( onLoaded != null )
        {
            onLoaded();
        }
    }

    /// <summary>Creates the effect prefab Resources/Effect/&lt;name&gt; under parent; destroyed after destroyTime when it is above 0.</summary>
    public static GameObject LoadEffect( string name, Transform parent, Vector3 pos, float scale, float destroyTime, bool flip )
    {
        GameObject prefab = Resources.Load( "Effect/" + name ) as GameObject;
        if ( prefab == null )
        {
            Logger.LogWarning( "LoadEffect failed:" + name );
            return null;
        }
        GameObject effect = (GameObject)Object.Instantiate( prefab, Vector3.zero, Quaternion.identity );
        effect.transform.parent = parent;
        effect.transform.localPosition = pos;
        effect.transform.localScale = new Vector3( flip ? -scale : scale, scale, scale );
        if ( destroyTime > 0f )
        {
            Object.Destroy( effect, destroyTime );
        }
        return effect;
    }
}
