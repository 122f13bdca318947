/// <summary>
/// Holds one event row read in order from a CSV loader: type, start time and an extra value.
/// </summary>
public class EventProperty
{
    public int m_Type;
    public int m_StartTime;
    public int m_Extra;

    public EventProperty(CSVLoader dataLoader)
    {
        m_Type       = dataLoader.GetInt();
        m_StartTime  = dataLoader.GetInt();
        m_Extra      = dataLoader.GetInt();
    }
}
