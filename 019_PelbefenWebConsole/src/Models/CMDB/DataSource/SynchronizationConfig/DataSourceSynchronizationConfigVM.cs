/*
 * Editing model for one data source synchronization configuration. It records which source and
 * object type feed which destination object, how records are identified, how fields and relations
 * are mapped, and the scheduling and activation settings. The constructor creates the mapping,
 * identification and source sections with empty lists, so code can loop over them at once.
 * ClearAttributeStringNullLabels walks those same lists and replaces labels that hold the literal
 * text "null" with real nulls.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class DataSourceSynchronizationConfigVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        public DataSourcesVM Sources { get; set; }

        [Display(Name = "Source type")]
        public int SourceType { get; set; }

        [Display(Name = "Source object")]
        public int SourceObjectType { get; set; }

        [Display(Name = "Destination object")]
        [Required(ErrorMessage = "Destination object is required!")]
        public Guid? DestinationObjectTypeId { get; set; }

        public int DestinationBusinessObject { get; set; }
        public DataSourceObjectsIdentificationVM ObjectsIdentification { get; set; }
        public DataSourceFieldMappingVM FieldMapping { get; set; }
        public DataSourceAttributeRelationCIMappingVM AttributeRelationMapping { get; set; }
        public DataSourceSyncOptionsVM SynchronizationOptions { get; set; }
        [Display(Name = "Description")]
        public string Description { get; set; }
        [Display(Name = "Active")]
        public bool IsActive { get; set; }
        public int Module { get; set; }
        [Display(Name = "Scheduler")]
        public Guid? TaskSchedulerDefinitionId { get; set; }

        public DataSourceSynchronizationConfigVM()
        {
            FieldMapping = new DataSourceFieldMappingVM()
            {
                Mappings = new()
            };

            ObjectsIdentification = new DataSourceObjectsIdentificationVM()
            {
                IdentificationAttributes = new()
            };

            Sources = new DataSourcesVM() { };

            AttributeRelationMapping = new DataSourceAttributeRelationCIMappingVM()
            {
                Mappings = new()
            };
        }


        /// <summary>
        /// Changes each mapping row in place. It relies on all three lists being non-null: the
        /// constructor provides them, but if one is later set to null its foreach throws. The
        /// comparison is exact and ordinal, so "null" becomes null while "Null" or "" stay as they
        /// are.
        /// </summary>
        public void ClearAttributeStringNullLabels()
        {
            foreach (var f in FieldMapping.Mappings)
            {
                if (f.DestinationAttributeLabel == "null")
                    f.DestinationAttributeLabel = null;
                if (f.SourceAttributeLabel == "null")
                    f.SourceAttributeLabel = null;
            }
            foreach (var i in ObjectsIdentification.IdentificationAttributes)
            {
                if (i.SourceAttributeLabel == "null")
                    i.SourceAttributeLabel = null;
                if (i.DestinationAttributeLabel == "null")
                    i.DestinationAttributeLabel = null;
            }
            // Relation rows carry five labels, and each is cleared by the same rule.
            foreach (var r in AttributeRelationMapping.Mappings)
            {
                if (r.SourceAttributeLabel == "null")
                    r.SourceAttributeLabel = null;
                if (r.TypeOfRelationLabel == "null")
                    r.TypeOfRelationLabel = null;
                if (r.TypeOfCILabel == "null")
                    r.TypeOfCILabel = null;
                if (r.SeparatorCharacterLabel == "null")
                    r.SeparatorCharacterLabel = null;
                if (r.TypeOfRewritingLabel == "null")
                    r.TypeOfRewritingLabel = null;
            }
        }
    }
}
