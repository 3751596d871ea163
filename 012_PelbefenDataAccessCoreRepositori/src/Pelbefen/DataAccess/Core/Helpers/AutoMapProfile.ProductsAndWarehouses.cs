/*
 * Registers AutoMapper maps between the EF entity classes and the domain classes for configuration
 * item relation attributes, products and warehouses. Maps that read from EF entities copy nested
 * related objects into the domain object. Maps that write into EF entities mostly ignore
 * navigation properties and set only the foreign key ids. Warehouse types mostly use symmetric
 * ReverseMap pairs.
 */
using AutoMapper;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Domain.Entities.Warehouses;

namespace Pelbefen.DataAccess.Core.Helpers;

public partial class AutoMapProfile : Profile {
    private void MapCMDBConfigurationItemRelationAttributeValue() {
        this.CreateMap<ConfigurationItemRelationTypeAttributeEF, CIRelationTypeAttribute>()
            .ForMember(x => x.CIRelationType, y => y.MapFrom(x => x.ConfigurationItemRelationType))
            .ForMember(x => x.Attribute, y => y.MapFrom(x => x.ConfigurationItemRelationAttribute));

        // Both navigations are ignored and only their ids are taken, so the EF row gets the keys
        // of the relation type and attribute rather than mapped copies of them.
        this.CreateMap<CIRelationTypeAttribute, ConfigurationItemRelationTypeAttributeEF>()
            .ForMember(x => x.ConfigurationItemRelationType, y => y.Ignore())
            .ForMember(x => x.ConfigurationItemRelationTypeId, y => y.MapFrom(x => x.CIRelationType.Id))
            .ForMember(x => x.ConfigurationItemRelationAttribute, y => y.Ignore())
            .ForMember(x => x.ConfigurationItemRelationAttributeId, y => y.MapFrom(x => x.Attribute.Id));
    }

    private void MapProductObjects() {
        this.CreateMap<ProductTypeEF, ProductType>().ReverseMap();

        this.CreateMap<ProductEF, Product>()
        .ForMember(x => x.ProductType, y => y.MapFrom(x => x.ProductType))
        .ForMember(x => x.ProductTypeId, y => y.MapFrom(x => x.ProductTypeId));

        // Name and Description are ignored as well as ProductType, so they keep the destination's
        // values. PreserveReferences maps a product met twice in one call to the same destination
        // object.
        this.CreateMap<Product, ProductEF>()
            .PreserveReferences()
            .ForMember(x => x.Name, y => y.Ignore())
            .ForMember(x => x.Description, y => y.Ignore())
            .ForMember(x => x.ProductType, y => y.Ignore())
            .ForMember(x => x.ProductTypeId, y => y.MapFrom(x => x.ProductTypeId));
    }

    private void MapWarehouseObjects() {
        this.CreateMap<Warehouse, WarehouseEF>()
            .ReverseMap();

        this.CreateMap<WarehouseInventory, WarehouseInventoryEF>()
            .ReverseMap();

        this.CreateMap<WarehouseInventoryLocation, WarehouseInventoryLocationEF>()
            .ReverseMap();

        this.CreateMap<WarehouseDocument, WarehouseDocumentEF>();
        // ForPath flattens the names of the related supplier, deliverer and recipient into plain
        // strings. The map from domain to EF on the line above has no such setting.
        this.CreateMap<WarehouseDocumentEF, WarehouseDocument>()
            .ForPath(x => x.SupplierName, y => y.MapFrom(x => x.Supplier.Name))
            .ForPath(x => x.DelivererName, y => y.MapFrom(x => x.Deliverer.FullName))
            .ForPath(x => x.RecipientName, y => y.MapFrom(x => x.Recipient.FullName))
            ;
        // The Product navigation is ignored, so the item entity keeps only what the other mapped
        // members carry.
        this.CreateMap<WarehouseDocumentItem, WarehouseDocumentItemEF>()
            .ForMember(x => x.Product, y => y.Ignore());
        this.CreateMap<WarehouseDocumentItemEF, WarehouseDocumentItem>();
        this.CreateMap<WarehouseInventoryRelationEF, WarehouseInventoryRelation>().ReverseMap();
    }
}
