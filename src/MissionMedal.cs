/// <summary>
/// Medal levels in rising order, from None through Gold.
/// </summary>
public enum MissionMedal { None, Bronze, Silver, Gold }
