/*
 * Describes one filter field: its name, label, type string, optional operators and editor
 * template, with fluent setters. GetReturnType decides which value type the filter uses for the
 * field.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.Console.Helpers;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems
{
    public class FilterItem
    {
        private Type propType;
        /// <summary>
        /// A separate flag, so an explicit OfType call, even one given null, wins over the property
        /// lookup in GetReturnType.
        /// </summary>
        private bool propTypeSet;

        public FilterItem(string name, string label, string type = "string", Dictionary<string, string> operators = null)
        {
            Name = name;
            Label = label;
            Type = type;
            Operators = operators;
        }

        public string Label { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }

        public Guid? DictionaryId { get; set; }
        public string EditorTemplate { get; private set; }
        public Dictionary<string, string> Operators { get; set; }

        public FilterItem Template(string template)
        {
            EditorTemplate = template;
            return this;
        }

        public FilterItem OfType(Type type)
        {
            propType = type;
            propTypeSet = true;
            return this;
        }

        public Type GetReturnType(IFilter filter)
        {
            if (propTypeSet)
                return propType;

            // Otherwise the property named Name is looked up on the filter's DataType, and string
            // is used when that yields nothing.
            var pdType = PropertyHelper.GetPropertyType(filter.DataType, Name);

            return pdType ?? typeof(string);
        }
    }
}
