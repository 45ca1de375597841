/// <summary>Implemented by _sIQM, the script object behind a DynScirptBehaviour.</summary>
internal interface _6lUv
{
}
