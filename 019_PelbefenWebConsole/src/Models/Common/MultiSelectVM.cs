/*
 * Holds the settings for a multi-select control behind IMultiSelect: selected ids, text and value
 * field names, a maximum count, a filter, handler and template names and an AJAX data source.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonMultiSelect;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Common
{
    public class MultiSelectVM<T> : IMultiSelect
    {
        public List<Guid> Values { get; set; }
        public string Key { get; }
        public string ControlName { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        public int MaxCount { get; set; }
        public string DataFilter { get; set; }
        public string OnDataBound { get; set; }
        public string OnChange { get; set; }
        public string AdditionalDataFunction { get; set; }
        public string TagTemplateId { get; set; }
        public string ItemTemplateId { get; set; }
        public string DataTag { get; set; }
        public virtual AjaxDataSource DataSource { get; set; }

        public bool AutoBind { get; set; }

        /// <summary>
        /// Key can only be set here, so each instance keeps the key it was built with; Values is
        /// left null.
        /// </summary>
        public MultiSelectVM(string key)
        {
            Key = key;
        }
    }
}
