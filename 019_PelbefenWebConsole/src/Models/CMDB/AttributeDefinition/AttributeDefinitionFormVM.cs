/*
 * Holds everything the attribute definition editor needs: the attribute being edited, the data
 * types, control types and dictionary definitions to choose from, and the selected data format.
 * Module and IsIssueAttribute record the context the form was opened from. The class has no logic
 * of its own. It only passes its view name to the modal base.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.CMDB.DataFormats;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class AttributeDefinitionFormVM : ModalContentVM
    {
        public MHModule? Module { get; set; }
        public bool IsIssueAttribute { get; set; }
        public AttributeDefinitionVM Attribute { get; set; }
        public List<DataTypeVM> DataTypes { get; set; }
        public List<ControlTypeVM> ControlTypes { get; set; }
        public List<DictionaryDefinitionVM> DictionaryDefinitions { get; set; }
        public string SelectedDataFormat { get; set; }
        public DataFormatVM DataFormat { get; set; }
        /// <summary>
        /// The constructor only sets the view name. Attribute, every option list and DataFormat
        /// start as null, so the caller must fill them before the view reads them.
        /// </summary>
        public AttributeDefinitionFormVM() : base("AttributeDefinition/EditableAttributeDefinitionView")
        {
        }
    }
}
