/// <summary>
/// One end of a span between an object and its nearest neighbour in one direction. The neighbour
/// holds the other end, and both ends keep the same wire flags and drawing.
/// </summary>
public class Line
{
    public LightenUpObject connectToObject;
    public bool isFirstConnect;
    public bool isSecondConnect;
    public UnityEngine.GameObject drawLineConnected;
    /// <summary>The spans that cross this one, as a list.</summary>
    public CrossoverLine crossoverLine;

    public Line(LightenUpObject connectToObject)
    {
        this.connectToObject = connectToObject;
    }

    public static implicit operator bool(Line line)
    {
        return line != null;
    }
}
