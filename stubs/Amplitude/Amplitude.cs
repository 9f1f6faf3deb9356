// Stand-in for the Amplitude analytics SDK (Amplitude): there is no analytics service here, so
// init has nothing to set up; the game logs no events through it.

public class Amplitude
{
    private static Amplitude instance;

    public bool logging;

    public static Amplitude Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Amplitude();
            }
            return instance;
        }
    }

    public void init(string apiKey)
    {
    }
}
