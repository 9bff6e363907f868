/*
 * Reports device details to account code, with the device fields read from Unity's SystemInfo and
 * the locale fields fixed. CreateMetadata packs these values into a new AccountMetadata on each
 * call.
 */
using System;
using UnityEngine;

using Dalrovik.Guts.Beast.Core;
using Dalrovik.Guts.Beast.Accounts;


namespace Dalrovik.Guts.Beast {
    public class SystemInfoDeviceInfoProvider : IDeviceInfoProvider {
        public SystemInfoDeviceInfoProvider()
        {
        }

        public string DeviceType
        {
            get
            {
                return SystemInfo.deviceModel;
            }
        }

        public string DeviceName
        {
            get
            {
                return SystemInfo.deviceName;
            }
        }

        /// <summary>
        /// Returns the same deviceUniqueIdentifier as InstallId, so the two values are always
        /// equal.
        /// </summary>
        public string IDFA
        {
            get
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
        }

        /// <summary>
        /// TimeZone, Country and Language are constants and do not reflect the device's actual
        /// locale.
        /// </summary>
        public string TimeZone
        {
            get
            {
                return "America/Denver";
            }
        }

        public string Country
        {
            get
            {
                return "US";
            }
        }

        public string Language
        {
            get
            {
                return "en";
            }
        }

        public string OS
        {
            get
            {
                return SystemInfo.operatingSystem;
            }
        }

        public string InstallId
        {
            get
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
        }

        /// <summary>
        /// Each call reads the properties again and builds fresh objects, and the device name fills
        /// both DisplayName and DeviceInfo.Name.
        /// </summary>
        public AccountMetadata CreateMetadata()
        {
            AccountMetadata metadata = new AccountMetadata();
            metadata.DisplayName = DeviceName;
            metadata.DeviceInfo = new DeviceInfo();
            metadata.DeviceInfo.Name = DeviceName;
            metadata.DeviceInfo.Idfa = IDFA;
            metadata.DeviceInfo.Os = OS;
            metadata.LocaleInfo = new LocaleInfo();
            metadata.LocaleInfo.TimeZone = TimeZone;
            metadata.LocaleInfo.CountryCode = Country;
            metadata.LocaleInfo.LanguageCode = Language;
            return metadata;
        }
    }
}
