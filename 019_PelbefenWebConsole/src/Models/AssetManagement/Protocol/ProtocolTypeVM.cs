/*
 * Turns a ProtocolType value into a localized display name. The getter maps each known enum value
 * to a resource key and looks that key up in the localizer. Without a localizer, and for any value
 * not listed, DisplayName is an empty string.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class ProtocolTypeVM
    {
        /// <summary>
        /// Nullable because the parameterless and localizer-only constructors leave it unset or let
        /// it be assigned later. Every case in the getter checks it before use.
        /// </summary>
        private IStringLocalizer? localizer;
        public ProtocolType Id { get; set; }

        public string DisplayName
        {
            get
            {
                // Some resource keys differ from the enum names: Issue uses "Handover",
                // AssetRestoration uses "Restoration", IssueProtocol uses "Issues", PersonProtocol
                // uses "Persons" and DocumentPersonProtocol uses "Documents". For example, new
                // ProtocolTypeVM(ProtocolType.Issue, localizer).DisplayName returns
                // localizer["Handover"].Value.
                switch (this.Id)
                {
                    case ProtocolType.Issue:
                        return this.localizer != null ? this.localizer["Handover"].Value : "";
                    case ProtocolType.Return:
                        return this.localizer != null ? this.localizer["Return"].Value : "";
                    case ProtocolType.Transfer:
                        return this.localizer != null ? this.localizer["Transfer"].Value : "";
                    case ProtocolType.Liquidation:
                        return this.localizer != null ? this.localizer["Liquidation"].Value : "";
                    case ProtocolType.Label:
                        return this.localizer != null ? this.localizer["Label"].Value : "";
                    case ProtocolType.AssetRestoration:
                        return this.localizer != null ? this.localizer["Restoration"].Value : "";
                    case ProtocolType.Other:
                        return this.localizer != null ? this.localizer["Other"].Value : "";
                    case ProtocolType.IssueProtocol:
                        return this.localizer != null ? this.localizer["Issues"].Value : "";
                    case ProtocolType.PersonProtocol:
                        return this.localizer != null ? this.localizer["Persons"].Value : "";
                    case ProtocolType.DocumentPersonProtocol:
                        return this.localizer != null ? this.localizer["Documents"].Value : "";
                    case ProtocolType.WarehouseIssue:
                        return this.localizer != null ? this.localizer["WarehouseIssue"].Value : "";
                    case ProtocolType.WarehouseGoodsReceivedNoteDocument:
                        return this.localizer != null ? this.localizer["WarehouseGoodsReceivedNoteDocument"].Value : "";
                    case ProtocolType.WarehouseInternalGoodsReceivedNoteDocument:
                        return this.localizer != null ? this.localizer["WarehouseInternalGoodsReceivedNoteDocument"].Value : "";
                    case ProtocolType.WarehouseInternalGoodsIssuedNoteDocument:
                        return this.localizer != null ? this.localizer["WarehouseInternalGoodsIssuedNoteDocument"].Value : "";
                    case ProtocolType.WarehouseInterbranchTransferDocument:
                        return this.localizer != null ? this.localizer["WarehouseInterbranchTransferDocument"].Value : "";
                    // Any ProtocolType value not listed above displays as an empty string, even
                    // when a localizer is present.
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Id stays at the enum's zero value and there is no localizer, so DisplayName is empty.
        /// </summary>
        public ProtocolTypeVM()
        { }
        public ProtocolTypeVM(IStringLocalizer localizer)
        {
            this.localizer = localizer;
        }

        /// <summary>
        /// The only constructor that sets both the type and the localizer, so it is the one that
        /// gives a non-empty name right away.
        /// </summary>
        public ProtocolTypeVM(ProtocolType id, IStringLocalizer localizer)
        {
            this.Id = id;
            this.localizer = localizer;
        }
    }
}
