/*
 * Attachment picker modal scoped to one AssetId. The tenant constructor passes the view path,
 * "Assets" and the tenant to the base, while the parameterless one relies on the base defaults.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Others;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class SelectAssetChildFileAttachmentsVM : SelectAttachmentsVM
    {
        public SelectAssetChildFileAttachmentsVM() { }
        public SelectAssetChildFileAttachmentsVM(Guid tenantId) : base("Assets/SelectAssetChildFileAttachmentsView", "Assets", tenantId) { }
        public Guid AssetId { get; set; }
    }
}
