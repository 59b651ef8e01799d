/// <summary>
/// A node of a Line's list of crossing spans: a wire on any of them keeps a wire off that Line.
/// </summary>
public class CrossoverLine
{
    public Line crossoverLine;
    public CrossoverLine next;

    public CrossoverLine(Line crossoverLine, CrossoverLine next)
    {
        this.crossoverLine = crossoverLine;
        this.next = next;
    }

    public static implicit operator bool(CrossoverLine node)
    {
        return node != null;
    }
}
