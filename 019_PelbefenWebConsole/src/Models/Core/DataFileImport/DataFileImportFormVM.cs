/*
 * Form model for a new data file import that holds the import definition and two attribute select
 * lists, one for the file's attributes and one for the target's. Callers fill both lists with the
 * Update methods first. Only then can AutoCompleteFieldsMapping pair attributes whose labels match
 * and append the pairs to the import's field mappings.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Models.Core.DataFileImport
{
    public class DataFileImportFormVM : ModalContentVM
    {
        public DataFileImportVM Import { get; set; }
        public SelectList SourceAttributeList { get; private set; }
        public SelectList DestinationAttributeList { get; set; }
        public DataFileImportFormVM() : base("DataFileImport/NewDataFileImport")
        {
            // Creates the nested identification, mapping and options objects up front so the form
            // can bind into them at once.
            Import = new()
            {
                Identification = new DataSourceObjectsIdentificationVM(),
                FieldsMapping = new DataSourceFieldMappingVM(),
                ImportOptions = new()
            };
        }

        /// <summary>
        /// Each item's value is the attribute's position in the given list, taken before sorting by
        /// label. For example, labels [B, A] give the items A→"1" and B→"0".
        /// </summary>
        public void UpdateSourceAttributes(List<AttributeDefinitionDto> attributes)
        {
            var i = 0;
            var list = new List<SelectListItem>();
            foreach (var attribute in attributes)
            {
                list.Add(new SelectListItem(attribute.LabelTranslated, i.ToString()));
                i++;
            }
            SourceAttributeList = new SelectList(list.OrderBy(x => x.Text).ToList(), nameof(SelectListItem.Value), nameof(SelectListItem.Text));
        }

        public void UpdateDestinationAttributes(List<AttributeDefinitionDto> attributes)
        {
            // Destination items use the attribute id as their value, sorted by label.
            var list = attributes.OrderBy(x => x.LabelTranslated).Select(x => new SelectListItem(x.LabelTranslated, x.Id.ToString()));
            DestinationAttributeList = new(list, nameof(SelectListItem.Value), nameof(SelectListItem.Text));
        }

        /// <summary>
        /// Matches by exact label text and uses the first destination item with the same text.
        /// Pairs are appended, so a second call adds duplicates. Both select lists must already be
        /// set.
        /// </summary>
        public void AutoCompleteFieldsMapping()
        {
            if (Import.FieldsMapping.Mappings == null)
                Import.FieldsMapping.Mappings = new List<DataSourceAttributePairVM>();

            foreach (var sourceAttribute in SourceAttributeList)
            {
                var destAttribute = DestinationAttributeList.Where(x => x.Text == sourceAttribute.Text).FirstOrDefault();
                if (destAttribute != null)
                {
                    Import.FieldsMapping.Mappings.Add(new()
                    {
                        SourceAttributeId = sourceAttribute.Value,
                        SourceAttributeLabel = sourceAttribute.Text,
                        DestinationAttributeId = destAttribute.Value,
                        DestinationAttributeLabel = destAttribute.Text
                    });
                }
            }
        }
    }
}
