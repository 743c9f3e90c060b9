/// <summary>
/// Imported with "using static" by the building scripts (主城, 住房, 牧场); none of its members are used.
/// </summary>
public static class VehicleConfData
{
}
