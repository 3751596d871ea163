/*
 * Organization picker modal rendered through Assets/SelectAssetChildOrganizationView; it adds an
 * AssetId to the base organization selection.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Organization;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.Asset
{
    public class SelectAssetChildOrganizationVM : SelectOrganizationVM
    {
        public SelectAssetChildOrganizationVM() : base("Assets/SelectAssetChildOrganizationView") { }

        public Guid AssetId { get; set; }
    }
}
