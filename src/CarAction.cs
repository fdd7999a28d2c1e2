/// <summary>
/// A car's current action: driving on, changing lanes, or dead.
/// </summary>
public enum CarAction { cruising, changingLanes, dead }
