/// <summary>Implemented by DynScriptInstance, the script object behind a DynScirptBehaviour.</summary>
internal interface IDynScriptInstance
{
}
