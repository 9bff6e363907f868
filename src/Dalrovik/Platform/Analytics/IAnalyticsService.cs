/*
 * Starts and stops analytics sessions and sends events and errors, either by name or as objects,
 * generally or for one provider id.
 */
namespace Dalrovik.Platform.Analytics
{
    public interface IAnalyticsService
    {
        void StartSession();

        void StopSession();

        void SendEvent(string name);

        void SendEvent(AnalyticsEvent analyticsEvent);

        void SendEventForProvider(string providerId, AnalyticsEvent analyticsEvent);

        void SendError(string name, string message);

        void SendError(AnalyticsError error);

        void SendErrorForProvider(string providerId, AnalyticsError error);
    }
}
