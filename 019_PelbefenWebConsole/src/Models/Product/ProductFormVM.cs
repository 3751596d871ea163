/*
 * Builds the create or edit dialog of a product from the product type's form attributes. The name
 * and description are translated per language, and the image field gets an upload control. The
 * overrides MapBaseData and ToFormAttributeValue take a BaseDto that they cast to ProductDto, to
 * copy the ids and system attribute values. After posting, GetCreateProductCommand or
 * GetUpdateProductCommand turns the form into a command.
 */
namespace Pelbefen.Web.Console.Models.Product;

using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

/// <summary>
/// Create/edit form of a product: the translated name and description, plus the fields of the
/// product type's form definition (system attributes read from the product; the product stores no
/// values of the others, so they open empty). The image field gets an upload control.
/// </summary>
public class ProductFormVM : ModalAttributeContentVM
{
    /// <summary>
    /// All three constructors share this name, so the dialog always renders the same partial view.
    /// </summary>
    private const string ViewName = "Products/EditableProductView";

    public ProductFormVM() : base(ViewName) { }

    /// <summary>
    /// Create path: there is no product yet, so ProductTypeId comes from the argument, and both
    /// translations start empty for every available language.
    /// </summary>
    public ProductFormVM(
        Guid? productTypeId,
        List<FormAttributeDto> attributeList,
        List<DictionaryDefinitionVM> dictionaries,
        IMapper mapper,
        Guid dralaDexId,
        List<LanguageCode> avalaibleLanguages)
        : base(attributeList, dictionaries, mapper, ViewName)
    {
        ProductTypeId = productTypeId;
        Name = new TranslationInlineVM(avalaibleLanguages);
        Description = new TranslationInlineVM(avalaibleLanguages);
        // This must run after the base constructor has filled Attributes. On create the image
        // field has no IdValue, so it gets the empty upload variant.
        AttachImageUpload(dralaDexId);
    }

    /// <summary>
    /// Edit path: unlike create, the base receives the product dto, and ProductTypeId is not set in
    /// this constructor.
    /// </summary>
    public ProductFormVM(
        List<FormAttributeDto> attributeList,
        ProductDto dto,
        List<DictionaryDefinitionVM> dictionaries,
        IMapper mapper,
        Guid dralaDexId,
        List<LanguageCode> avalaibleLanguages)
        : base(attributeList, dto, dictionaries, mapper, ViewName)
    {
        // Falls back to an empty translation set when the product has no name or description, so
        // the view always has an object to render.
        Name = dto.Name != null ? TranslationInlineVM.FromDto(dto.Name, avalaibleLanguages) : new TranslationInlineVM(avalaibleLanguages);
        Description = dto.Description != null ? TranslationInlineVM.FromDto(dto.Description, avalaibleLanguages) : new TranslationInlineVM(avalaibleLanguages);
        AttachImageUpload(dralaDexId);
    }

    public Guid? Id { get; set; }

    public Guid? ProductTypeId { get; set; }

    public Guid? NameId { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required!")]
    public TranslationInlineVM Name { get; set; }

    public Guid? DescriptionId { get; set; }

    [Display(Name = "Description")]
    public TranslationInlineVM Description { get; set; }

    /// <summary>
    /// Copies only ids. The name and description translations are built in the edit constructor
    /// instead. The cast throws InvalidCastException if any other BaseDto type is passed.
    /// </summary>
    public override void MapBaseData(BaseDto dto)
    {
        var product = (ProductDto)dto;
        Id = product.Id;
        ProductTypeId = product.ProductTypeId;
        NameId = product.NameId;
        DescriptionId = product.DescriptionId;
    }

    /// <summary>
    /// Fills one field from the product: system attributes from the product's own properties.
    /// </summary>
    public override FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, BaseDto dto, IMapper mapper)
    {
        var product = (ProductDto)dto;
        // Starts from the base result and overwrites one typed slot per system attribute code. A
        // field with no matching code, including any non-system attribute, keeps what the base
        // produced. Status, VATRate and Unit are cast to int to fill the numeric slot.
        var value = base.ToFormAttributeValue(a, dto, mapper);
        var code = a.Attribute.SystemAttributeCode;
        if (code == SystemAttributeCode.ProductType) value.IdValue = product.ProductTypeId;
        else if (code == SystemAttributeCode.ProductIdentifier) value.StringValue = product.Identifier;
        else if (code == SystemAttributeCode.ProductStatus) value.NumericValue = (int)product.Status;
        else if (code == SystemAttributeCode.ProductImage) value.IdValue = product.ImageFileResourceId;
        else if (code == SystemAttributeCode.ProductNetPrice) value.DecimalValue = product.NetPrice;
        else if (code == SystemAttributeCode.ProductGrossPrice) value.DecimalValue = product.GrossPrice;
        else if (code == SystemAttributeCode.ProductVATRate) value.NumericValue = (int)product.VATRate;
        else if (code == SystemAttributeCode.ProductVendor) value.StringValue = product.Vendor;
        else if (code == SystemAttributeCode.ProductModel) value.StringValue = product.Model;
        else if (code == SystemAttributeCode.ProductUnit) value.NumericValue = (int)product.Unit;
        else if (code == SystemAttributeCode.ProductTaskTemplate) value.IdValue = product.TaskTemplateDefinitionId;
        return value;
    }

    /// <summary>
    /// Carries only the type, name and description. System attribute values such as prices, vendor
    /// or image are not part of this command.
    /// </summary>
    public CreateProductCommand GetCreateProductCommand(IMapper mapper) => new()
    {
        ProductTypeId = ProductTypeId,
        Name = mapper.Map<TranslationDto>(Name),
        NameId = NameId,
        Description = mapper.Map<TranslationDto>(Description),
        DescriptionId = DescriptionId,
    };

    /// <summary>
    /// A missing Id becomes Guid.Empty rather than throwing, so an unbound form reaches the command
    /// with an empty id. ProductTypeId is not sent on update.
    /// </summary>
    public UpdateProductCommand GetUpdateProductCommand(IMapper mapper) => new()
    {
        Id = Id ?? Guid.Empty,
        Name = mapper.Map<TranslationDto>(Name),
        NameId = NameId,
        Description = mapper.Map<TranslationDto>(Description),
        DescriptionId = DescriptionId,
    };

    /// <summary>
    /// Every attribute with the image code gets its own control. The null-conditional skips form
    /// attributes that have no definition.
    /// </summary>
    private void AttachImageUpload(Guid dralaDexId)
    {
        foreach (var attribute in Attributes.Where(x => x.Attribute?.SystemAttributeCode == SystemAttributeCode.ProductImage))
        {
            // An existing file id makes the upload show the product's current image. Otherwise the
            // upload starts empty.
            attribute.ImageUpload = attribute.IdValue != null
                ? new ImageUploadVM(attribute.IdValue, "Products", dralaDexId, ImageContainerSize.Large, "")
                : new ImageUploadVM("Products", dralaDexId, ImageContainerSize.Large);
        }
    }
}
