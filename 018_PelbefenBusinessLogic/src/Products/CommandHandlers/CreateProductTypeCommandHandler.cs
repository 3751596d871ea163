/*
 * Creates a product type together with a form definition and a condition that links the form to
 * that type. Name and description are first stored through the translation service, and the ids it
 * returns become the type's text references. The form and condition labels are picked by the
 * context's user language. Each entity gets its Guid here, so the condition can reference the type
 * and the form before the single commit at the end.
 */
using Pelbefen.Shared.Common;
using System;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Product.Commands;

namespace Pelbefen.BusinessLogic.Products.CommandHandlers;
public class CreateProductTypeCommandHandler(
    DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper,
    TranslationService translationService)
    : CreateCommandHandler<CreateProductTypeCommand, ProductType>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;
    private readonly TranslationService translationService = translationService;


    /// <summary>
    /// Tells the base create handler to work on the product type repository.
    /// </summary>
    protected override ICRUDDAORepository<ProductType> GetCRUDDAORepository()
    {
        return _context.ProductTypeRepository;
    }


    public override async Task<ICommandResult> Handle(CreateProductTypeCommand request, CancellationToken cancellationToken)
    {
        // AddOrUpdate may return null; the null checks below then fall back to the ids sent in the
        // request.
        var productTypeName = await translationService.AddOrUpdate(request.Name, "ProductType_Name");
        var productTypeDescription = await translationService.AddOrUpdate(request.Description, "ProductType_Description");

        var productType = new ProductType
        {
            Id = Guid.NewGuid(),
            DralaDexId = _context.DralaDexId,
            CreatedDate = DateTime.Now,
            CreatedByUserId = callingUserService.IdentityId,
            NameId = productTypeName?.Id ?? request.NameId,
            DescriptionId = productTypeDescription?.Id ?? request.DescriptionId,  
            RequireSerialNo = request.RequireSerialNo,
            AssetTypeId = request.AssetTypeId,
        };

        await GetCRUDDAORepository().AddAsync(productType);

        // A user language other than these three has no matching arm, so the switch expression
        // throws SwitchExpressionException.
        var formNameFormat = _context.UserLanguage switch
        {
            LanguageCode.EN_US => "Form for {0}",
            LanguageCode.PL_PL => "Formularz dla {0}",
            LanguageCode.DE_DE => "Formular für {0}",
        };
        // Example: EN_US with the translated name "Laptop" gives "Form for Laptop"; a null
        // translation gives "Form for unknown".
        var form = new FormDefinition
        {
            Id = Guid.NewGuid(),
            Name = string.Format(formNameFormat, productTypeName?.GetText(_context.UserLanguage) ?? "unknown"),
            Module = (int)MHModule.CMDB,
            BusinessObject = (int)BusinessObjectType.Product,
            Default = false,
            IsWorkflowForm = false,
            Agent = true,
            User = true,
            Type = (int)FormDefinitionType.Product,
        };
        await _context.FormDefinitionRepository.AddAsync(form);

        // Uses the same "unknown" fallback as the form name, so the condition label matches the
        // form.
        var condition = CreateProductTypeCondition(productTypeName?.GetText(_context.UserLanguage) ?? "unknown", productType.Id, form.Id);
        await _context.FormDefinitionCondition.AddAsync(condition);
        // One commit after all three adds; the condition already holds productType.Id and form.Id
        // because both were generated above.
        await _context.CommitAsync();
        // The result carries the new product type's id.
        return new CommandResult(productType.Id);
    }

    /// <summary>
    /// Builds the condition that selects this form for the given product type; the label language
    /// follows the same rule as the form name.
    /// </summary>
    private FormDefinitionCondition CreateProductTypeCondition(string productTypeName, Guid productTypeId, Guid formDefinitionId)
    {
        // As with the form name, any language not listed here throws.
        var label = _context.UserLanguage switch
        {
            LanguageCode.EN_US => "Product type",
            LanguageCode.PL_PL => "Typ produktu",
            LanguageCode.DE_DE => "Produkttyp",
        };

        return new FormDefinitionCondition
        {
            Id = Guid.NewGuid(),
            Name = label + " (" + productTypeName + ")",
            LeftOperandValue = "ProductType.Id",
            Operator = "IN",
            RightOperandValue = JsonConvert.SerializeObject(new { Id = productTypeId }),
            ConditionType = 105,
            FormDefinitionId = formDefinitionId,
        };
    }
    
}
