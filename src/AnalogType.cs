/// <summary>
/// Analog kinds; this enumeration declares only the single member MAIN.
/// </summary>
public enum AnalogType
{
    MAIN
}
