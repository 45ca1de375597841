/// <summary>When a screen-adaptation component applies: always, only on screens up to 3:2, or only on wider ones.</summary>
public enum OffsetScaleType
{
    WithZoom = 0,
    OnlyZoomIn,
    OnlyZoomOut,
}
