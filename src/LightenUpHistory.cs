/// <summary>
/// One step of the undo stack: a wire added (isConnect) or taken away, and the step before it.
/// </summary>
public class LightenUpHistory
{
    private LightenUpObject lightenUpObject;
    private bool isConnect;
    private bool isX;
    private bool isUpper;
    private LightenUpHistory previous;

    public LightenUpHistory(LightenUpObject lightenUpObject, bool isConnect, bool isX, bool isUpper)
    {
        this.lightenUpObject = lightenUpObject;
        this.isConnect = isConnect;
        this.isX = isX;
        this.isUpper = isUpper;
    }

    /// <summary>Returns the new head, with this step before it.</summary>
    public LightenUpHistory AddLighten(LightenUpObject lightenUpObject, bool isConnect, bool isX, bool isUpper)
    {
        LightenUpHistory head = new LightenUpHistory(lightenUpObject, isConnect, isX, isUpper);
        head.previous = this;
        return head;
    }

    /// <summary>Reverses this step without recording it, and returns the step before it.</summary>
    public LightenUpHistory Undo()
    {
        if (isConnect)
        {
            lightenUpObject.Diconnect(isX, isUpper, false);
        }
        else
        {
            lightenUpObject.OnConnected(isX, isUpper, false);
        }
        return previous;
    }

    public static implicit operator bool(LightenUpHistory history)
    {
        return history != null;
    }
}
