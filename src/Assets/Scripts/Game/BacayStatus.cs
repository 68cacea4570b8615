/// <summary>
/// Three values, ChoVanMoi, DatCuoc and LatBai, numbered 0 to 2.
/// </summary>
public enum BacayStatus
{
    ChoVanMoi = 0,
    DatCuoc = 1,
    LatBai = 2,
}
