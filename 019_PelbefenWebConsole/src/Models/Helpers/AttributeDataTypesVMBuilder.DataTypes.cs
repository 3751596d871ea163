using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.Helpers
{
    /// <summary>
    /// Supplies the data types offered when defining an attribute: the members of AttributeDataType
    /// that DataTypeVM names and the attribute definition form handles. CI relationship mapping is
    /// a CMDB type, so the module list adds it for CMDB attributes only.
    /// </summary>
    public class AttributeDataTypesVMBuilder : BaseVMBuilder
    {
        public AttributeDataTypesVMBuilder(IStringLocalizer localizer) : base(localizer)
        {
        }

        /// <summary>
        /// Full list with every type included; BuildForEdit filters this one.
        /// </summary>
        public List<DataTypeVM> Build()
        {
            var dataTypes = Build(null);
            dataTypes.Add(new DataTypeVM(AttributeDataType.CIRelationMapper, _localizer));
            return dataTypes;
        }

        /// <summary>
        /// The base types always come first, then the module's own types are appended.
        /// </summary>
        public List<DataTypeVM> Build(MHModule? module)
        {
            var dataTypes = new List<DataTypeVM>
            {
                new DataTypeVM(AttributeDataType.Bit, _localizer),
                new DataTypeVM(AttributeDataType.String, _localizer),
                new DataTypeVM(AttributeDataType.Numeric, _localizer),
                new DataTypeVM(AttributeDataType.Decimal, _localizer),
                new DataTypeVM(AttributeDataType.DateTime, _localizer),
                new DataTypeVM(AttributeDataType.DictionaryReference, _localizer),
                new DataTypeVM(AttributeDataType.DictionaryValue, _localizer),
                new DataTypeVM(AttributeDataType.Descriptive, _localizer),
            };

            if (module == MHModule.CMDB)
                dataTypes.Add(new DataTypeVM(AttributeDataType.CIRelationMapper, _localizer));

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
                return Build()
                    .Where(c => c.Id == AttributeDataType.Bit || c.Id == AttributeDataType.DateTime).ToList();
            }

            // Otherwise the list holds only the current type, so the type can't be changed during
            // edit.
            return model.DataTypeId == AttributeDataType.DateTime ?
                new List<DataTypeVM> { new DataTypeVM(AttributeDataType.DateTime, _localizer) } :
                Build().Where(c => c.Id == model.DataTypeId.Value).ToList();
        }
    }
}
