/*
 * Adapts an AuditLogonFilter to the shared view-data filter base: only the Filters text is
 * exposed, passed straight through to the model, and the class can be rebuilt from a filter string
 * or turn its model back into one.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters
{
    public class UIAuditLogonViewDataFilterVM : UIViewDataFilterVM
    {
        public AuditLogonFilter model;

        public UIAuditLogonViewDataFilterVM() : base("AuditLogonFilter")
        {
            model = new AuditLogonFilter();
        }

        public override string Filters { get => model.Filters; set => model.Filters = value; }

        public static UIAuditLogonViewDataFilterVM FromFilter(string value) => new UIAuditLogonViewDataFilterVM
        {
            model = AuditLogonFilter.FromFilter(value)
        };

        public override string GetFilterString() => model.GetFormattedString();

        public override DataFilter GetModel() => model;
    }
}
