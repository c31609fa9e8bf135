namespace Zalvetor.Connectivity
{
    /// <summary>
    /// Whether the wireless radio can be used. The settings screens name the values both ways, so
    /// Radio_On and Radio_Off are the same values as On and Off.
    /// </summary>
    public enum RadioStatuses
    {
        Off,
        On,
        Radio_Off = Off,
        Radio_On = On
    }
}
