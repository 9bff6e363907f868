/*
 * Read-only device, locale and install details as strings, plus a method that builds an
 * AccountMetadata object.
 */
using Dalrovik.Guts.Beast.Accounts;

namespace Dalrovik.Guts.Beast
{
    public interface IDeviceInfoProvider
    {
        string DeviceType { get; }

        string DeviceName { get; }

        string IDFA { get; }

        string TimeZone { get; }

        string Country { get; }

        string Language { get; }

        string OS { get; }
        
        string InstallId { get; }

        AccountMetadata CreateMetadata();
    }
}
