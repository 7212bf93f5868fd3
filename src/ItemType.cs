/// <summary>
/// What a task asks to deliver or tow.
/// </summary>
public enum ItemType
{
    Default, No, LogDelivery, BarrelDelivery, TrailerUAZ, TrailerKAMAZ
}
