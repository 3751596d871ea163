/*
 * Registers AutoMapper maps for the console: backend DTOs become view models, and form view models
 * become manipulation DTOs or create and update commands for CMDB attribute values, CI relation
 * attribute values, products and warehouses. Each method only calls CreateMap on this profile, so
 * it takes effect only if it runs while the profile is being built. Maps with no ForMember rely on
 * AutoMapper matching members by name.
 */
using System;
using AutoMapper;
using Flurl.Util;
using Microsoft.AspNetCore.Localization;

namespace Pelbefen.Web.Console.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// For the form-to-manipulation map, a DictionaryValue form with DictionaryValueId X and no
        /// DictionaryValueIds yields X and [X]. One with [A, B] and no single id yields A and [A,
        /// B]. A String form with StringValue "red" and an empty list yields StringValueList
        /// ["red"]. A single id that is already set is kept whatever the DataType.
        /// </summary>
        public void MapCMDBCIAttributeValue()
        {

            // DataType goes through an explicit int cast, so the manipulation DTO gets the enum's
            // numeric value.
            CreateMap<Web.DTO.CMDB.AttributeDefinition.AttributeValueDto, Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>()
                    .ForMember(x => x.DataType, y => y.MapFrom(x => ((int)x.DataType)));
            // Value is ignored, so this map never fills the view model's Value.
            CreateMap<Web.DTO.CMDB.AttributeDefinition.AttributeValueDto, Web.Console.Models.CMDB.Asset.AssetAttributeValueVM>()
                .ForMember(x => x.Value, y => y.Ignore());
            CreateMap<Web.DTO.CMDB.AttributeDefinition.AttributeValueDto, Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM>()
                .ForMember(x => x.Attribute, y => y.MapFrom(x => x.Attribute));

            // AttributeId is flattened from the nested Attribute. This asset map does none of the
            // dictionary or string carrying done in the next map.
            CreateMap<Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM, Web.DTO.CMDB.AssetAttributeValue.AssetAttributeValueForManipulationDto>()
                    .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.Attribute.Id));
            // A single choice posts DictionaryValueId and a multiple one DictionaryValueIds, while the
            // domains read some control types from the list and the others from the one id, so a
            // dictionary value carries each into the other where that one is empty; a text single select
            // posts StringValue, which the domains read from StringValueList, so it is carried there too.
            CreateMap<Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM, Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>()
                    .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.Attribute.Id))
                    .ForMember(x => x.DictionaryValueId, y => y.MapFrom(x => x.DictionaryValueId ?? (x.DataType == Pelbefen.Shared.AttributeDataType.DictionaryValue && x.DictionaryValueIds != null ? x.DictionaryValueIds.Select(v => (Guid?)v).FirstOrDefault() : null)))
                    .ForMember(x => x.DictionaryValueIds, y => y.MapFrom(x => x.DataType == Pelbefen.Shared.AttributeDataType.DictionaryValue && (x.DictionaryValueIds == null || x.DictionaryValueIds.Count == 0) && x.DictionaryValueId.HasValue ? new List<Guid> { x.DictionaryValueId.Value } : x.DictionaryValueIds))
                    .ForMember(x => x.StringValueList, y => y.MapFrom(x => x.DataType == Pelbefen.Shared.AttributeDataType.String && (x.StringValueList == null || x.StringValueList.Count == 0) && !string.IsNullOrEmpty(x.StringValue) ? new List<string> { x.StringValue } : x.StringValueList));

        }

        public void MapCMDBCIRelationAttributeValue()
        {
            // The relation update command takes AttributeId from Attribute.Id as well. Its
            // dictionary and string values are passed by name only, with nothing carried between
            // the single and list forms.
            CreateMap<Web.Console.Models.CMDB.AttributeDefinition.FormAttributeValueVM, Web.DTO.CMDB.CIRelationAttributeValue.Commands.UpdateCIRelationAttributeValueCommand>()
                .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.Attribute.Id));
        }

        public void MapProductObjects()
        {
            // One form view model feeds both the create command and the update command, so a
            // member added to the form reaches both commands wherever the names match.
            CreateMap<Web.Console.Models.Product.ProductTypeFormVM, Web.DTO.Product.Commands.CreateProductTypeCommand>();
            CreateMap<Web.Console.Models.Product.ProductTypeFormVM, Web.DTO.Product.Commands.UpdateProductTypeCommand>();
            CreateMap<Web.DTO.Product.ProductTypeDto, Web.Console.Models.Product.ProductTypeVM>();

            CreateMap<Web.Console.Models.Product.ProductFormVM, Web.DTO.Product.Commands.CreateProductCommand>();
            CreateMap<Web.Console.Models.Product.ProductFormVM, Web.DTO.Product.Commands.UpdateProductCommand>();
            // Model is renamed to VendorModel. All other product members depend on their names
            // matching.
            CreateMap<Web.DTO.Product.ProductDto, Web.Console.Models.Product.ProductVM>()
                .ForMember(x => x.VendorModel, y => y.MapFrom(x => x.Model));

        }

        public void MapWarehouseObjects()
        {
            // Each warehouse form likewise maps to both its create command and its update command
            // by member name.
            CreateMap<Web.Console.Models.Warehouse.WarehouseFormVM, Web.DTO.Warehouse.Commands.CreateWarehouseCommand>();
            CreateMap<Web.Console.Models.Warehouse.WarehouseFormVM, Web.DTO.Warehouse.Commands.UpdateWarehouseCommand>();
            CreateMap<Pelbefen.Web.DTO.Warehouse.WarehouseDto, Web.Console.Models.Warehouse.WarehouseVM>();

            CreateMap<Web.Console.Models.Warehouse.WarehouseDocumentFormVM, Web.DTO.Warehouse.Commands.CreateWarehouseDocumentCommand>();
            CreateMap<Web.Console.Models.Warehouse.WarehouseDocumentFormVM, Web.DTO.Warehouse.Commands.UpdateWarehouseDocumentCommand>();

            CreateMap<Web.Console.Models.Warehouse.WarehouseInventoryLocationFormVM, Web.DTO.Warehouse.Commands.CreateWarehouseInventoryLocationCommand>();
            CreateMap<Web.Console.Models.Warehouse.WarehouseInventoryLocationFormVM, Web.DTO.Warehouse.Commands.UpdateWarehouseInventoryLocationCommand>();

            // A document item form maps to the item DTO rather than to a command of its own.
            CreateMap<Web.Console.Models.Warehouse.WarehouseDocumentItemFormVM, Web.DTO.Warehouse.WarehouseDocumentItemDto>();
        }
    }
}
