/// <summary>
/// Room type numbers; TaiXiu, 18, is the only value.
/// </summary>
public enum RoomTypeName
{
    TaiXiu = 18,
}
