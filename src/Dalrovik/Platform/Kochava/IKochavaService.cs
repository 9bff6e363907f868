using System.Collections.Generic;

namespace Dalrovik.Platform.Kochava
{
    public interface IKochavaService
    {
        /// <summary>
        /// Sends tracking data: a titled event with a string value, a SpacialEvent with x, y and z
        /// floats, and an identity map.
        /// </summary>
        void TrackEvent(string even_title, string event_value);

        void SpacialEvent(string event_title, float x, float y, float z);

        void IdentityLinkEvent(Dictionary<string, string> identities);
    }
}
