/// <summary>
/// Whether enemy cars spawn by time or by distance; both missions use distance.
/// </summary>
public enum DODSpawnType { spawnByTime, spawnByDistance }
