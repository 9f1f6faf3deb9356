/*
 * Initializes the Amplitude analytics instance with its logging turned off, once per distinct ID.
 */
using UnityEngine;

namespace Dordevel {
    public class AnalyticsLoader {
        private string amplitudeId;

        public void InitAmplitude(string amplitudeId) {
            // A repeat call with the same ID does nothing.
            if(!amplitudeId.Equals(this.amplitudeId)) {
                this.amplitudeId = amplitudeId;
                Amplitude.Instance.logging = false;
                Amplitude.Instance.init(amplitudeId);
                Debug.Log("Init amplitude");
            }
        }
    }
}
