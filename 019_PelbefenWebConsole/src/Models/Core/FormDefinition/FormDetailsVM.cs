/*
 * Carries what a form details page needs: the form, its attributes and tabs, its condition grid,
 * the attributes controller name and an optional parent form attribute. The constructor sets
 * nothing, so every property stays null until the caller fills it.
 */
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.FormDefinitionCondition;
using System;
using System.Collections.Generic;


namespace Pelbefen.Web.Console.Models.Core.FormDefinition
{
    public class FormDetailsVM
    {
        public Guid? ParentFormAttributeId { get; set; }
        public string ParentFormAttributeName { get; set; }
        public FormDefinitionVM Form { get; set; }
        public List<FormAttributeVM> Attributes { get; set; }
        public List<FormAttributeTabVM> Tabs { get; set; }
        public FormDefinitionConditionGridVM ConditionGrid { get; set; }
        public string AttributesControllerName { get; set; }

        public FormDetailsVM()
        {
            
        }
    }
}
