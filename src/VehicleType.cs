/// <summary>
/// Lists five vehicle kinds, valued 0 to 4 in declaration order.
/// </summary>
public enum VehicleType
{
    ArmoredCar,
    Camion,
    Tank,
    Jeep,
    Hummer
}
