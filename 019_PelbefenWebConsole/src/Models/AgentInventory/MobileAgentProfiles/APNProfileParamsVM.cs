/*
 * Holds the settings of an APN mobile device profile for editing and converts them to and from the
 * JSON string kept in a MobileDeviceProfileDto's Parameters. The dto constructor deserializes that
 * string into APNProfileToSerialized and copies each field onto the view model.
 * GetSerializedParams goes the other way: it builds a new APNProfileToSerialized from the view
 * model and serializes it, so the two classes must keep the same set of fields. The SelectList
 * fields supply the choices for select inputs. Their Value strings are the integers that end up in
 * AuthType, APNTypes, Protocol, MvnoType and NetworkTypes. ProfileType tags the model as an APN
 * profile for the shared base class.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles
{
    /// <summary>
    /// Stored shape of the APN parameters. Newtonsoft.Json writes these property names as the JSON
    /// keys, so renaming one changes the key. Profiles already stored under the old key would then
    /// load that field as its default.
    /// </summary>
    public class APNProfileToSerialized
    {
        public string APNName { get; set; }
        public List<int> APNTypes { get; set; }
        public int AuthType { get; set; }
        public bool? IsCarrierEnabled { get; set; }
        public int? CarrierId { get; set; }
        public string EntryName { get; set; }
        public string MmsProxyAddress { get; set; }
        public int? MmsProxyPort { get; set; }
        public string Mmsc { get; set; }
        public int? MvnoType { get; set; }
        public string OperatorNumeric { get; set; }
        public string Password { get; set; }
        public int? Protocol { get; set; }
        public string ProxyAddress { get; set; }
        public int? ProxyPort { get; set; }
        public int? RoamingProtocol { get; set; }
        public string User { get; set; }
        public bool IsPersistent { get; set; }
        public int? MtuV4 { get; set; }
        public int? MtuV6 { get; set; }
        public List<int> NetworkTypes { get; set; }
    }

    /// <summary>
    /// Form model for an APN profile. Each property mirrors one in APNProfileToSerialized, and the
    /// Display names label the form fields.
    /// </summary>
    public class APNProfileParamsVM : BaseProfileParamsVM
    {
        [Display(Name = "APN name")]
        public string APNName { get; set; }

        [Display(Name = "APN types")]
        public List<int> APNTypes { get; set; }

        [Display(Name = "Authorization type")]
        public int AuthType { get; set; }

        [Display(Name = "Enable carrier")]
        public bool? IsCarrierEnabled { get; set; }

        [Display(Name = "Carrier ID")]
        public int? CarrierId { get; set; }

        [Display(Name = "Entry name")]
        public string EntryName { get; set; }

        [Display(Name = "MMS proxy address")]
        public string MmsProxyAddress { get; set; }

        [Display(Name = "MMS proxy port")]
        public int? MmsProxyPort { get; set; }

        [Display(Name = "MMSC")]
        public string Mmsc { get; set; }

        [Display(Name = "MVNO type")]
        public int? MvnoType { get; set; }

        [Display(Name = "Operator numeric")]
        public string OperatorNumeric { get; set; }

        [Display(Name = "Password")]
        public string Password { get; set; }

        [Display(Name = "Protocol")]
        public int? Protocol { get; set; }

        [Display(Name = "Proxy address")]
        public string ProxyAddress { get; set; }

        [Display(Name = "Proxy port")]
        public int? ProxyPort { get; set; }

        [Display(Name = "Roaming protocol")]
        public int? RoamingProtocol { get; set; }

        [Display(Name = "User")]
        public string User { get; set; }

        [Display(Name = "Set persistent")]
        public bool IsPersistent { get; set; }

        [Display(Name = "MtuV4")]
        public int? MtuV4 { get; set; }

        [Display(Name = "MtuV6")]
        public int? MtuV6 { get; set; }

        [Display(Name = "Network types")]
        public List<int> NetworkTypes { get; set; }

        /// <summary>
        /// Fixed for this subclass: it is the APN member of the shared MobileDeviceProfileType enum
        /// cast to int. There is no setter, so binding cannot change it.
        /// </summary>
        public override int ProfileType
        {
            get
            {
                return (int)Pelbefen.Shared.AgentsInventory.MobileDeviceProfileType.APN;
            }
        }

        /// <summary>
        /// Options for AuthType. SelectList reads each SelectListItem's Value and Text properties,
        /// named by the last two arguments, to build the option value and label. As instance
        /// fields, these lists are built again for every view model instance.
        /// </summary>
        public SelectList AvailableAuthTypes = new SelectList(new[]
        {
            new SelectListItem { Text = "None", Value = "0" },
            new SelectListItem { Text = "PAP", Value = "1" },
            new SelectListItem { Text = "CHAP", Value = "2" },
            new SelectListItem { Text = "PAP or CHAP", Value = "3" },
        }, "Value", "Text");

        /// <summary>
        /// Options for APNTypes, listed by label rather than by value. The posted Value strings
        /// bind to the ints in APNTypes.
        /// </summary>
        public SelectList AvailableAPNTypes = new SelectList(new[]
        {
            new SelectListItem { Text = "Default", Value = "17" },
            new SelectListItem { Text = "CBS", Value = "128" },
            new SelectListItem { Text = "BIP", Value = "8192" },
            new SelectListItem { Text = "DUN", Value = "8" },
            new SelectListItem { Text = "Emergency", Value = "512" },
            new SelectListItem { Text = "Enterprise", Value = "16384" },
            new SelectListItem { Text = "FOTA", Value = "32" },
            new SelectListItem { Text = "HIRI", Value = "16" },
            new SelectListItem { Text = "IA", Value = "256" },
            new SelectListItem { Text = "IMS", Value = "64" },
            new SelectListItem { Text = "MCX", Value = "1024" },
            new SelectListItem { Text = "MMS", Value = "2" },
            new SelectListItem { Text = "RCS", Value = "32768" },
            new SelectListItem { Text = "SUPL", Value = "4" },
            new SelectListItem { Text = "VSIM", Value = "4096" },
            new SelectListItem { Text = "XCAP", Value = "2048" },
        }, "Value", "Text");

        /// <summary>
        /// Options for the protocol fields, with values 0 through 5 in listed order.
        /// </summary>
        public SelectList AvailableProtocolTypes = new SelectList(new[]
        {
            new SelectListItem { Text = "IP", Value = "0" },
            new SelectListItem { Text = "IPV6", Value = "1" },
            new SelectListItem { Text = "IPV4V6", Value = "2" },
            new SelectListItem { Text = "PPP", Value = "3" },
            new SelectListItem { Text = "Non IP", Value = "4" },
            new SelectListItem { Text = "Unstructured", Value = "5" },
        }, "Value", "Text");

        /// <summary>
        /// Options for MvnoType. The labels are listed alphabetically, so the values appear out of
        /// order, for example GID is 2 and SPN is 0.
        /// </summary>
        public SelectList AvailableMVNOTypes = new SelectList(new[]
        {
            new SelectListItem { Text = "GID", Value = "2" },
            new SelectListItem { Text = "ICCID", Value = "3" },
            new SelectListItem { Text = "IMSI", Value = "1" },
            new SelectListItem { Text = "SPN", Value = "0" },
        }, "Value", "Text");

        /// <summary>
        /// Options for NetworkTypes: "unknown" with value 0 comes first, and the rest are ordered
        /// by label.
        /// </summary>
        public SelectList AvailableNetworkTypes = new SelectList(new[]
        {
            new SelectListItem { Text = "unknown", Value = "0" },
            new SelectListItem { Text = "1xRTT", Value = "7" },
            new SelectListItem { Text = "CDMA", Value = "4" },
            new SelectListItem { Text = "EDGE", Value = "2" },
            new SelectListItem { Text = "eHRPD", Value = "14" },
            new SelectListItem { Text = "EVDO 0", Value = "5" },
            new SelectListItem { Text = "EVDO A", Value = "6" },
            new SelectListItem { Text = "EVDO B", Value = "12" },
            new SelectListItem { Text = "GPRS", Value = "1" },
            new SelectListItem { Text = "GSM", Value = "16" },
            new SelectListItem { Text = "HSDPA", Value = "8" },
            new SelectListItem { Text = "HSPA", Value = "10" },
            new SelectListItem { Text = "HSPA+", Value = "15" },
            new SelectListItem { Text = "HSUPA", Value = "9" },
            new SelectListItem { Text = "IWLAN", Value = "18" },
            new SelectListItem { Text = "LTE", Value = "13" },
            new SelectListItem { Text = "NR", Value = "20" },
            new SelectListItem { Text = "TD_SCDMA", Value = "17" },
            new SelectListItem { Text = "UMTS", Value = "3" },
        }, "Value", "Text");

        /// <summary>
        /// Starts both multi-select lists empty, so a new profile's form and GetSerializedParams
        /// see lists rather than null.
        /// </summary>
        public APNProfileParamsVM() : base()
        {
            this.APNTypes = new List<int>();
            this.NetworkTypes = new List<int>();
        }

        /// <summary>
        /// Loads a stored profile. It chains to the parameterless constructor, copies the identity
        /// fields, then fills every APN field from the JSON in dto.Parameters.
        /// </summary>
        public APNProfileParamsVM(MobileDeviceProfileDto dto) : this()
        {
            this.Id = dto.Id;
            this.Name = dto.Name;
            this.Description = dto.Description;

            // If the JSON has no APNTypes or NetworkTypes array, those properties are set to null
            // below, replacing the empty lists from this(). Missing scalar keys keep the defaults
            // of APNProfileToSerialized, which are null, 0 or false.
            var deserialized = JsonConvert.DeserializeObject<APNProfileToSerialized>(dto.Parameters);
            this.APNName = deserialized.APNName;
            this.APNTypes = deserialized.APNTypes;
            this.AuthType = deserialized.AuthType;
            this.IsCarrierEnabled = deserialized.IsCarrierEnabled;
            this.CarrierId = deserialized.CarrierId;
            this.EntryName = deserialized.EntryName;
            this.MmsProxyAddress = deserialized.MmsProxyAddress;
            this.MmsProxyPort = deserialized.MmsProxyPort;
            this.Mmsc = deserialized.Mmsc;
            this.MvnoType = deserialized.MvnoType;
            this.OperatorNumeric = deserialized.OperatorNumeric;
            this.Password = deserialized.Password;
            this.Protocol = deserialized.Protocol;
            this.ProxyAddress = deserialized.ProxyAddress;
            this.ProxyPort = deserialized.ProxyPort;
            this.RoamingProtocol = deserialized.RoamingProtocol;
            this.User = deserialized.User;
            this.MtuV4 = deserialized.MtuV4;
            this.MtuV6 = deserialized.MtuV6;
            this.IsPersistent = deserialized.IsPersistent;
            this.NetworkTypes = deserialized.NetworkTypes;
        }

        /// <summary>
        /// Produces the string to store in Parameters by copying all 21 fields into
        /// APNProfileToSerialized. A field added to one class but not copied here and in the dto
        /// constructor is dropped. Default settings write unset nullable values as null, e.g. an
        /// empty MtuV4 becomes "MtuV4":null.
        /// </summary>
        public string GetSerializedParams()
        {
            return JsonConvert.SerializeObject(new APNProfileToSerialized
            {
                APNName = this.APNName,
                APNTypes = this.APNTypes,
                AuthType = this.AuthType,
                IsCarrierEnabled = this.IsCarrierEnabled,
                CarrierId = this.CarrierId,
                EntryName = this.EntryName,
                MmsProxyAddress = this.MmsProxyAddress,
                MmsProxyPort = this.MmsProxyPort,
                Mmsc = this.Mmsc,
                MvnoType = this.MvnoType,
                OperatorNumeric = this.OperatorNumeric,
                Password = this.Password,
                Protocol = this.Protocol,
                ProxyAddress = this.ProxyAddress,
                ProxyPort = this.ProxyPort,
                RoamingProtocol = this.RoamingProtocol,
                User = this.User,
                IsPersistent = this.IsPersistent,
                MtuV4 = this.MtuV4,
                MtuV6 = this.MtuV6,
                NetworkTypes = this.NetworkTypes
            });
        }
    }
}
