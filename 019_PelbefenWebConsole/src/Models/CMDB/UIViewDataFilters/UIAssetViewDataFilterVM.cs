/*
 * Wraps an AssetDataFilter so a form can bind to asset filter fields: every property reads and
 * writes straight through to the model field, and the base class is given the filter's name.
 * FromFilter rebuilds the wrapper from a filter string, and GetFilterString and GetModel hand the
 * same model back out.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters
{
    public class UIAssetViewDataFilterVM : UIViewDataFilterVM
    {
        public AssetDataFilter model;

        public UIAssetViewDataFilterVM():base("AssetDataFilter")
        {
            // The model must exist before the list setters below run, because they write into it.
            model = new AssetDataFilter();
            AssetTypeIds = new List<Guid>();
            AssetStateIds = new List<Guid>();
        }

        public override string Filters { get => model.Filters; set => model.Filters = value; }

        [Display(Name = "AssetTypeIds")]
        public List<Guid> AssetTypeIds { get => model.AssetTypeIds; set => model.AssetTypeIds = value; }

        [Display(Name = "AssetStateIds")]
        public List<Guid> AssetStateIds { get => model.AssetStateIds; set => model.AssetStateIds = value; }

        [Display(Name = "IsLiquidated")]
        public bool IsLiquidated { get => model.IsLiquidated; set => model.IsLiquidated = value; }

        [Display(Name = "IsArchived")]
        public bool IsArchived { get => model.IsArchived; set => model.IsArchived = value; }

        [Display(Name = "All")]
        public bool All { get => model.All; set => model.All = value; }

        /// <summary>
        /// The initializer runs after the constructor, so the fresh model and its empty lists are
        /// replaced by the parsed filter.
        /// </summary>
        public static UIAssetViewDataFilterVM FromFilter(string value) => new UIAssetViewDataFilterVM
        {
            model = AssetDataFilter.FromFilter(value)
        };

        public override string GetFilterString() => model.GetFormattedString();

        public override DataFilter GetModel() => model;
    }
}
