/// <summary>
/// LOW_RESOLUTION picks the small font sets and static fonts (BBFontController).
/// </summary>
public enum ResolutionMode {
	LOW_RESOLUTION,
	HIGH_RESOLUTION
}
