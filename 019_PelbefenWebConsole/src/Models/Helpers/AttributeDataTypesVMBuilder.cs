/*
 * Produces the attribute data types a form may offer: the full set of twelve, a set narrowed by
 * module, or the choices allowed when editing an existing attribute definition.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Helpers
{
    public class AttributeDataTypesVMBuilder : BaseVMBuilder
    {
        public AttributeDataTypesVMBuilder(IStringLocalizer localizer) : base(localizer)
        {
        }

        /// <summary>
        /// All twelve types in a fixed order; BuildForEdit filters this list.
        /// </summary>
        public List<DataTypeVM> Build()
        {
            return new List<DataTypeVM>
            {
                new DataTypeVM(AttributeDataType.NA, _localizer),
                new DataTypeVM(AttributeDataType.Numeric, _localizer),
                new DataTypeVM(AttributeDataType.Annex, _localizer),
                new DataTypeVM(AttributeDataType.Picture, _localizer),
                new DataTypeVM(AttributeDataType.Bit, _localizer),
                new DataTypeVM(AttributeDataType.String, _localizer),
                new DataTypeVM(AttributeDataType.DateTime, _localizer),
                new DataTypeVM(AttributeDataType.Repairing, _localizer),
                new DataTypeVM(AttributeDataType.DictionaryValue, _localizer),
                new DataTypeVM(AttributeDataType.Location, _localizer),
                new DataTypeVM(AttributeDataType.Employee, _localizer),
                new DataTypeVM(AttributeDataType.Document, _localizer),
            };
        }

        /// <summary>
        /// Starts from eight types shared across modules and appends module-specific ones.
        /// </summary>
        public List<DataTypeVM> Build(MHModule? module)
        {
            //hardcode medical hall module incidences
            var dataTypes = new List<DataTypeVM>
            {
                new DataTypeVM(AttributeDataType.NA, _localizer),
                new DataTypeVM(AttributeDataType.Numeric, _localizer),
                new DataTypeVM(AttributeDataType.Annex, _localizer),
                new DataTypeVM(AttributeDataType.Picture, _localizer),
                new DataTypeVM(AttributeDataType.Bit, _localizer),
                new DataTypeVM(AttributeDataType.String, _localizer),
                new DataTypeVM(AttributeDataType.DateTime, _localizer),
                new DataTypeVM(AttributeDataType.Repairing, _localizer)
            };
            
            // MedicalHall adds three types, giving 11 entries. DocumentManagement adds Document,
            // giving 9. A null or any other module adds none, leaving the 8 shared ones.
            var customDataTypes = module switch
            {
                MHModule.MedicalHall => new List<DataTypeVM> {
                    new DataTypeVM(AttributeDataType.DictionaryValue, _localizer),
                    new DataTypeVM(AttributeDataType.Location, _localizer),
                    new DataTypeVM(AttributeDataType.Employee, _localizer),
                },
                MHModule.DocumentManagement => new List<DataTypeVM> {
                    new DataTypeVM(AttributeDataType.Document, _localizer)
                },
                _ => new List<DataTypeVM>{}
            };
            
            // Appended at the end, so the shared types always come first in the list.
            dataTypes.AddRange(customDataTypes);

            return dataTypes;
        }
        
        /// <summary>
        /// Build data type list for attribute definition form edit
        /// </summary>
        /// <param name="model">Model to change.</param>
        /// <returns>The data type list</returns>
        public List<DataTypeVM> BuildForEdit(AttributeDefinitionVM model)
        {
            //hardcode for system attributes vendor and model
            if (model.SystemAttributeCode.HasValue && 
                (model.SystemAttributeCode == SystemAttributeCode.AssetVendor 
                || model.SystemAttributeCode == SystemAttributeCode.AssetModel))
            {
                // For the asset vendor and asset model system attributes, only Bit and DateTime
                // are offered, in the order of the full list.
                return Build()
                    .Where(c => c.Id == AttributeDataType.Bit || c.Id == AttributeDataType.DateTime).ToList();
            }

            // Otherwise the type cannot be switched on edit. DateTime yields a new one-entry list,
            // and any other type is the full list filtered to the model's current DataTypeId; for
            // example, String yields just String. A type absent from the full list gives an empty
            // list.
            return model.DataTypeId == AttributeDataType.DateTime ?
                new List<DataTypeVM> { new DataTypeVM(AttributeDataType.DateTime, _localizer) } :
                Build().Where(c => c.Id == model.DataTypeId.Value).ToList();
        }
    }
}
