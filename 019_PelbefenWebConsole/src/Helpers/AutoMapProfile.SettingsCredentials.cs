/*
 * Registers AutoMapper maps that turn credential view models into create and update commands, and
 * SNMP credential DTOs into view models, matching properties by name.
 */
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.DTO.Settings.Credentials.Commands;
using Pelbefen.Web.DTO.Settings.Credentials.SNMP;
using Pelbefen.Web.DTO.Settings.Credentials.SNMP.Commands;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;

namespace Pelbefen.Web.Console.Helpers
{
    /// <summary>
    /// Automapper - Settings
    /// </summary>
    public partial class AutoMapProfile
    {
        /// <summary>
        /// Mapping for settings Credentials
        /// </summary>
        public void MapSettingsCredential()
        {
            #region BASIC
            // Each map is one-way, so mapping a command back to CredentialVM would need its own
            // CreateMap.
            CreateMap<CredentialVM, CreateCredentialCommand>();
            CreateMap<CredentialVM, UpdateCredentialCommand>();

            CreateMap<CredentialsWindowsVM, CreateCredentialWindowsCommand>();
            CreateMap<CredentialsWindowsVM, UpdateCredentialWindowsCommand>();
            #endregion
            #region SNMP
            // The same DTO feeds both the editing view model and the inline list view model.
            CreateMap<CredentialSNMPDto, CredentialSnmpVM>();
            CreateMap<CredentialSNMPDto, CredentialSnmpListInlineVM>();
            CreateMap<CredentialSnmpVM, CreateCredentialSNMPCommand>();
            CreateMap<CredentialSnmpVM, UpdateCredentialSNMPCommand>();
            #endregion
        }
    }
}
