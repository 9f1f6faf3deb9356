// Stand-in for the Amplitude analytics SDK (Amplitude): there is no analytics service here, so
// init has nothing to set up and each logged event is written to the log instead of being sent.
using System.Collections.Generic;
using UnityEngine;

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

    public void logEvent(string eventType)
    {
        logEvent(eventType, null);
    }

    public void logEvent(string eventType, IDictionary<string, object> eventProperties)
    {
        var text = "Amplitude event: " + eventType;
        if (eventProperties != null)
        {
            foreach (var property in eventProperties)
            {
                text += " " + property.Key + "=" + property.Value;
            }
        }
        Debug.Log(text);
    }
}
