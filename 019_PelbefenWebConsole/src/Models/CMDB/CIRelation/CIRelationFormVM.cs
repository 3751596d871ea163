/*
 * Model for the modal form that creates or edits a relation between a parent CI and one or more
 * child CIs, with its dynamic attribute tabs. The constructors hand the attribute list, optional
 * relation and dictionaries to the base, always with the same view path. The two overrides copy
 * relation fields and per-attribute values out of a CIRelationDto. The Get…Command methods turn
 * the posted form back into create or update commands. UpdateAttributes reconciles the attribute
 * list with a new visibility set without losing values already entered.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelationPermit;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Helpers;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormAttribute;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelation
{
    public class CIRelationFormVM : ModalAttributeContentVM, IAttributeTabsForm
    {
        public Guid? Id { get; set; }
        public Guid? ParentCIId { get; set; }
        public Guid? ChildCIId { get; set; }
        public List<Guid> ChildCIIds { get; set; }
        public Guid? RelationTypeId { get; set; }
        public string CIRelationName { get; set; }
        public string ChildCIName { get; set; }
        public List<FormAttributeTabVM> Tabs { get; set; }
        public int SelectedTabNum { get; set; }
        public List<CIRelationPermitVM> CIRelationPermits { get; set; }
        public List<Guid> SelectedCIIds { get; set; }
        /// <summary>
        /// Starts at 0 rather than null.
        /// </summary>
        public int? AttributeAlignmentType { get; set; } = 0;

        public CIRelationFormVM() : base("CIRelation/CIRelationView") {}

        public CIRelationFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM>? dictionaries,
            IMapper mapper) : base(attributeList, dictionaries, mapper, "CIRelation/CIRelationView") { }

        public CIRelationFormVM(List<FormAttributeDto> attributeList, CIRelationDto relation,
            List<DictionaryDefinitionVM>? dictionaries, IMapper mapper) :
            base(attributeList, relation, dictionaries, mapper, "CIRelation/CIRelationView") { }

        /// <summary>
        /// Builds the create command in one of two shapes. If ChildCIIds has at least one entry,
        /// the command carries that list and ChildCIId stays unset. Otherwise the single ChildCIId
        /// is sent. Missing ids become Guid.Empty through GetValueOrDefault. For example,
        /// ChildCIIds [a, b] gives a command with ChildCIIds [a, b].
        /// </summary>
        public CreateCIRelationCommand GetCreateCIRelationCommand()
        {
            if (ChildCIIds != null && ChildCIIds.Count > 0)
            {
                var command = new CreateCIRelationCommand
                {
                    ParentCIId = this.ParentCIId.GetValueOrDefault(),
                    RelationTypeId = this.RelationTypeId.GetValueOrDefault()
                };

                // Copies the ids into a fresh list, so later changes to the form's list do not
                // reach the command.
                command.ChildCIIds = new List<Guid>();
                foreach (var id in ChildCIIds)
                {
                    command.ChildCIIds.Add(id);
                }

                return command;
            }

            // A null or empty ChildCIIds ends up here, and an unset ChildCIId is sent as
            // Guid.Empty.
            return new CreateCIRelationCommand
            {
                ParentCIId = this.ParentCIId.GetValueOrDefault(),
                ChildCIId = this.ChildCIId.GetValueOrDefault(),
                RelationTypeId = this.RelationTypeId.GetValueOrDefault()
            };
        }

        /// <summary>
        /// Updates always use the single-child shape; ChildCIIds is ignored here.
        /// </summary>
        public UpdateCIRelationCommand GetUpdateCIRelationCommand()
        {
            return new UpdateCIRelationCommand()
            {
                Id = this.Id.GetValueOrDefault(),
                ParentCIId = this.ParentCIId.GetValueOrDefault(),
                ChildCIId = this.ChildCIId.GetValueOrDefault(),
                RelationTypeId = this.RelationTypeId.GetValueOrDefault()
            };
        }

        public override void MapBaseData(BaseDto dto)
        {
            // The cast throws InvalidCastException when the DTO is of another type.
            var relation = (CIRelationDto)dto;
            this.Id = relation.Id;
            // Null-conditional access leaves the parent and child ids and the child name null when
            // the relation lacks that CI.
            this.ParentCIId = relation.ParentCI?.Id;
            this.ChildCIId = relation.ChildCI?.Id;
            this.RelationTypeId = relation.RelationTypeId;
            this.ChildCIName = relation.ChildCI?.Name;
            this.CIRelationName = relation.RelationType.NameTranslated;
            // Permits are reset to an empty list, not filled from the DTO.
            this.CIRelationPermits = new List<CIRelationPermitVM>();
        }

        /// <summary>
        /// Two system attributes take their value from the relation's organizational or location
        /// structure id. Every other attribute reads the matching entry in the relation's
        /// AttributeValues.
        /// </summary>
        public override FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, BaseDto? dto, IMapper mapper)
        {
            FormAttributeValueVM vm = base.ToFormAttributeValue(a, dto, mapper);
            var relation = (CIRelationDto)dto;
            if (a.Attribute.SystemAttributeCode == Shared.SystemAttributeCode.CIRelationOrganizationalStructure)
            {
                vm.IdValue = relation.OrganizationalStructureId;
            }
            else if (a.Attribute.SystemAttributeCode == Shared.SystemAttributeCode.CIRelationLocationStructure)
            {
                vm.IdValue = relation.LocationStructureId;
            }
            else
            {
                // Matches the entry by attribute id and takes the first hit. When nothing matches,
                // every value field below becomes null.
                var relationAttributeValue = relation.AttributeValues.FirstOrDefault(c => c.AttributeId == a.Attribute.Id);
                vm.DateTimeValue = relationAttributeValue?.DateTimeValue;
                vm.BitValue = relationAttributeValue?.BitValue;
                vm.DictionaryValueId = relationAttributeValue?.DictionaryValueId;
                vm.DictionaryValueIds = relationAttributeValue?.DictionaryValueIds;
                // The numeric value is narrowed to float.
                vm.NumericValue = (float?)relationAttributeValue?.NumericValue;
                vm.StringValue = relationAttributeValue?.StringValue;
                vm.StringValueList = relationAttributeValue?.StringValueList;
                vm.DecimalValue = relationAttributeValue?.DecimalValue;
            }

            return vm;
        }

        /// <summary>
        /// Reconciles Attributes with VisibleFormAttributes by attribute id. Newly visible
        /// attributes are appended, attributes no longer visible are removed, and the rest keep
        /// their current values.
        /// </summary>
        public void UpdateAttributes(FormAttributesVisibilityDto attributesVisibility,
            List<DictionaryDefinitionVM> dictionaries, IMapper mapper)
        {
            var attributesToAdd = attributesVisibility.VisibleFormAttributes
                .Where(a => !this.Attributes.Any(ea => ea.Attribute.Id == a.Attribute.Id))
                .ToList();
            var attributesToRemoveIds = this.Attributes.Where(a => !attributesVisibility.VisibleFormAttributes.Any(ea => ea.Attribute.Id == a.Attribute.Id))
                .Select(a => a.Attribute.Id)
                .ToList();
            foreach (var attribute in attributesToAdd)
            {
                var formAttribute = mapper.Map<FormAttributeValueVM>(attribute);
                // When a default value exists, the value model is rebuilt from its JSON and the
                // form-attribute data is then mapped onto it. Mapped members overwrite the JSON,
                // and the other JSON fields stay as defaults.
                if (attribute.DefaultValue.HasValue())
                {
                    formAttribute = JsonConvert.DeserializeObject<FormAttributeValueVM>(attribute.DefaultValue);
                    mapper.Map(attribute, formAttribute);
                }

                ApplyControlOptions(attribute, formAttribute);
                // AttributeIndex is the position at append time; it is renumbered after the
                // removals below.
                formAttribute.AttributeIndex = this.Attributes.Count;
                formAttribute.LayoutOrderIndex = attribute.LayoutOrderIndex;
                formAttribute.LayoutSectionNumber = attribute.LayoutSectionNumber;
                formAttribute.FormAttributeTabId = attribute.FormAttributeTabId;
                formAttribute.DataFilter = attribute.DataFilter;
                if (dictionaries != null)
                {
                    // Gets null when no dictionary has the attribute's definition id.
                    formAttribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);
                }

                this.Attributes.Add(formAttribute);
            }

            // Renumbering keeps AttributeIndex contiguous after removals. For example, indices
            // 0,1,2,3 with index 1 removed become 0,1,2.
            if (attributesToRemoveIds.Any())
            {
                this.Attributes.RemoveAll(a => attributesToRemoveIds.Contains(a.Attribute.Id));
                for (var i = 0; i < this.Attributes.Count; i++)
                    this.Attributes[i].AttributeIndex = i;
            }

            foreach (var a in this.Attributes)
            {
                // Runs for kept and added attributes alike, so every entry points at a definition
                // from the current dictionaries list.
                a.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(d => d.Id == a.Attribute.DictionaryDefinitionId);
            }
        }
    }
}
