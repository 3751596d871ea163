/*
 * Groups string ids for synchronized data source attributes into a network set and a device
 * management set under the ProgetMDM name. The ids are const strings in Guid format, not Guid
 * values. That makes them compile-time constants, so they can appear in switch case labels and
 * attribute arguments. Their text is also copied into each assembly that uses them, so changing an
 * id needs those assemblies rebuilt.
 */
namespace Pelbefen.Shared
{
    public class DataSourceSynchronizationAttribute
    {
        /// <summary>
        /// Network attribute ids; all thirty-three ids in this class are distinct strings, so no
        /// two attributes share a key.
        /// </summary>
        public static class NetworkAttribute
        {
            public const string DNSName    = "c65c8970-7723-4d16-bebe-6168684ad477";
            public const string SNMPName   = "f35d4773-fe52-4abe-9f07-489ca70d1a63";
            public const string Ipv4Address = "3882f55e-9fad-464a-8f07-482112664c67";
            public const string MacAddress  = "9ca17066-a0a2-40c3-8338-fb7f835e62bc";
        }

        /// <summary>
        /// Device attribute ids covering identity, hardware, operating system, storage and status
        /// fields; the ids carry no relation to the field names, so lookups go through these
        /// constants.
        /// </summary>
        public static class ProgetMDMAttribute
        {
            public const string Id                   = "9c0b3dc5-6b82-49c0-a3a8-719a75cc0d01";
            public const string Uuid                 = "c66f7f9a-36c2-4ef5-8f8f-f6d6c65a2e92";
            public const string Locked               = "3a95a2c4-d21b-4a1d-b8d8-7e3f9db9b63c";
            public const string Vendor               = "8d4d53b7-fd53-45df-a47e-b08d6d2d3d78";
            public const string Model                = "58c833c9-f0fc-4429-a597-c15b8b4f918d";
            public const string Dep                  = "bb646d91-9314-46f2-9b61-63f08e090d5f";
            public const string Imei                 = "aa64d856-274f-4dbb-bb9c-6c9558b2b1b2";
            public const string SerialNumber         = "6b96c7f2-d8f5-4c63-9e9c-f0d4a7d2b13a";
            public const string OperatingSystem      = "81d4b5cb-81e2-4907-b62b-d4dbd5669ef3";
            public const string LastContact          = "2db2dc5d-8d52-4f57-90b2-cabceaf87d6e";
            public const string Activation           = "f56e5d2c-2e5f-4d0f-80d4-5a2df4dffbc1";
            public const string Active               = "ec8d6a5b-c3d6-4496-a03f-4dc0cbdb7e42";
            public const string SecurityStatus       = "4d769e76-927d-40a8-bdcb-5d04dcb653fd";
            public const string Ownership            = "cd59e267-a08c-45b9-a6b2-4f80a2cf1fd5";
            public const string Language             = "9bc3d145-22d8-48b6-9ef8-fd84df66f55d";
            public const string MdmClientVersion     = "5ec90cfb-7fcb-4e8f-b6bc-dad25b981fd8";
            public const string SecurityPatch        = "d42d318f-b15d-4f88-a2cf-7dfe82d8261b";
            public const string BuildNumber          = "afbe9bc2-8e0c-41af-a056-872ce6d59b2c";
            public const string BootloaderVersion    = "27f2d0cf-7af7-45f7-bf0d-9d53d0dc0b76";
            public const string RoamingAllowed       = "bb4db530-f1b2-49f8-b278-50c9fd1d0a7c";
            public const string AvailableStorage     = "a1b73473-6ec4-40fd-90fd-9888a6d2e936";
            public const string TotalStorage         = "dbe912e0-f9a5-4737-8d87-c4df1af7f3d8";
            /// <summary>
            /// ProgetId, Id and Uuid are three separate keys with distinct ids.
            /// </summary>
            public const string ProgetId             = "d67c9476-f6d7-4b29-b0e2-d4bbcc4cb45c";
            public const string ActivatedAt          = "60dc4b98-7bfb-4463-9b67-7417642d0ff2";
            public const string AndroidEnterpriseStatus = "bd581ea8-4180-478f-9bb4-0cbf8f95fbb4";
            public const string UpdateStatus         = "0b9273cf-b4c8-4c08-93a5-1e0df9f6fd87";
            public const string GoogleServices       = "90d5fd3f-8037-44e6-a228-80c59bc18b43";
            public const string DeclarativeManagement = "7f4c6582-fb93-40df-9959-b59f7d4d6c6d";
            /// <summary>
            /// WifiMacAddress has its own id, separate from NetworkAttribute.MacAddress, so the two
            /// are stored under different keys.
            /// </summary>
            public const string WifiMacAddress       = "3f4c01cf-6853-4de8-9ff4-3d5711dc3af1";
        }
    }
}
