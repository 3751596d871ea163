/*
 * Same pass-through pattern as the asset filter, over a CIDataFilter: CI type ids and the
 * liquidated, archived and all flags are stored in the model, not in the view model itself.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters
{
    public class UICIViewDataFilterVM : UIViewDataFilterVM
    {
        public CIDataFilter model;

        public UICIViewDataFilterVM():base("CIDataFilter")
        {
            model = new CIDataFilter();
            // Sets the model's list through the property, so a bound form starts with an empty
            // list rather than null.
            CiTypeIds = new List<Guid>();
        }

        [Display(Name = "CiTypeIds")]
        public List<Guid> CiTypeIds { get => model.CiTypeIds; set => model.CiTypeIds = value; }

        [Display(Name = "IsLiquidated")]
        public bool IsLiquidated { get => model.IsLiquidated; set => model.IsLiquidated = value; }

        [Display(Name = "IsArchived")]
        public bool IsArchived { get => model.IsArchived; set => model.IsArchived = value; }

        [Display(Name = "All")]
        public bool All { get => model.All; set => model.All = value; }

        public static UICIViewDataFilterVM FromFilter(string value) => new UICIViewDataFilterVM
        {
            model = CIDataFilter.FromFilter(value)
        };

        public override string GetFilterString() => model.GetFormattedString();

        /// <summary>
        /// Returns the live model instance, so later changes made through either object are seen by
        /// the other.
        /// </summary>
        public override DataFilter GetModel() => model;
    }
}
