using System.Collections;
using Dalrovik.Guts.Beast.Accounts;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.Beast
{
    /// <summary>
    /// The account of this device: provider "d" with the device's install id. A device cannot
    /// prove who it is, so its token is the disable-validation token; the device's metadata goes
    /// along for the account the server makes at the first login.
    /// </summary>
    public class DeviceAccountProvider : IAccountProvider
    {
        private IDeviceInfoProvider deviceInfo;

        public DeviceAccountProvider(IDeviceInfoProvider deviceInfo)
        {
            this.deviceInfo = deviceInfo;
        }

        public string Name
        {
            get { return accountsConstants.DeviceServiceName; }
        }

        public IReturnRoutine<AccountRef> GenerateRef()
        {
            return new MethodRoutine<AccountRef>(doGenerateRef());
        }

        public IReturnRoutine<AccountRefWithValidation> GenerateRefWithValidation()
        {
            return new MethodRoutine<AccountRefWithValidation>(doGenerateRefWithValidation());
        }

        IEnumerator doGenerateRef()
        {
            yield return new Return<AccountRef>(CreateRef());
        }

        IEnumerator doGenerateRefWithValidation()
        {
            var validated = new AccountRefWithValidation(CreateRef(), accountsConstants.DisableValidationAuthToken);
            validated.Metadata = deviceInfo.CreateMetadata();
            yield return new Return<AccountRefWithValidation>(validated);
        }

        AccountRef CreateRef()
        {
            return new AccountRef(accountsConstants.DeviceServiceName, deviceInfo.InstallId);
        }
    }
}
