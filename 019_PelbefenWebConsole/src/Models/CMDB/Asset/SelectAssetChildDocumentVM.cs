/*
 * Document picker modal rendered through Assets/SelectAssetChildDocumentView; it adds an AssetId
 * to the base document selection.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Document;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class SelectAssetChildDocumentVM : SelectDocumentsVM
    {
        public SelectAssetChildDocumentVM() : base("Assets/SelectAssetChildDocumentView") { }

        public Guid AssetId { get; set; }
    }
}
