/*
 * Creates a product from a create command and returns its new id. The handler first stores the
 * name and description through the translation service, then builds the Product entity.
 * AttributeService then maps the request's attribute values onto the entity. When that leaves a
 * task template ITM id set, the matching public template is fetched over the Helix API client and
 * linked as a local definition. The entity is added to the product repository and committed last,
 * so a failure in any earlier step leaves no product saved.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Automation;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Commands;
using Pelbefen.Domain.Entities.Products;

namespace Pelbefen.BusinessLogic.Products.CommandHandlers
{
    /// <summary>
    /// Repository lookup and the Handle entry point come from the CreateCommandHandler base, and
    /// this class supplies both for products.
    /// </summary>
    public class CreateProductCommandHandler : CreateCommandHandler<CreateProductCommand, Product>
    {
        private readonly ICallingUserService callingUserService;
        private readonly TranslationService translationService;

        /// <summary>
        /// The calling user service supplies the creator id, and the translation service stores the
        /// name and description texts.
        /// </summary>
        public CreateProductCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Product> GetCRUDDAORepository()
        {
            return _context.ProductRepository;
        }

        public async override Task<ICommandResult> Handle(CreateProductCommand request, CancellationToken cancellationToken)
        {
            // A non-null Translation from AddOrUpdate wins; when it returns null, the entity falls
            // back to the NameId or DescriptionId already carried by the request.
            Translation nameT = await translationService.AddOrUpdate(request.Name, "Product_Name");
            Translation descT = await translationService.AddOrUpdate(request.Description, "Product_Description");

            // The Guid is generated here rather than by the store, so it is known before saving
            // and becomes the command result. A missing ProductTypeId is stored as Guid.Empty, not
            // null.
            var targetEntity = new Product
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                NameId = nameT != null ? nameT.Id : request.NameId,
                DescriptionId = descT != null ? descT.Id : request.DescriptionId,
                CreatedDate = DateTime.Now,
                CreatedByUserId = this.callingUserService.IdentityId,
                ProductTypeId = request.ProductTypeId ?? Guid.Empty
            };

            // Map must run before the check below, because TaskTemplateDefinitionITMId is not set
            // in the initializer and can only hold a value from this mapping step or the entity
            // itself.
            await new AttributeService(_context, Shared.Common.MHModule.CMDB, Shared.Common.BusinessObjectType.Product).Map(targetEntity, request.AttributeValueList);

            if(targetEntity.TaskTemplateDefinitionITMId != null)
            {
                Guid? deploymentTemplateId = null;
                int? deploymentTemplateITMId = targetEntity.TaskTemplateDefinitionITMId;
                if (deploymentTemplateITMId != null)
                {
                    using HelixApiClient helixApiClient = await HelixApiClient.CreateDefaultAsync(this._context);
                    // Every public template is fetched and filtered in memory. If none has the ITM
                    // id, First throws InvalidOperationException and the product is never
                    // committed.
                    var tempDefinition = new TaskTemplateDefinitionDO((await helixApiClient.GetPublicTaskTemplates()).Where(x => x.Id == deploymentTemplateITMId.Value).First());
                    // The repository call returns the local TaskTemplateDefinition id for the
                    // fetched template, and that id is stored on the product.
                    var tempresult = _context.TaskTemplateDefinitionRepository.GetOrCreateTaskTemplateDefinitionIdByITMId(tempDefinition);
                    deploymentTemplateId = await tempresult;
                }
                targetEntity.TaskTemplateDefinitionId = deploymentTemplateId;
            }

            // Nothing about the product itself is written until CommitAsync; the returned result
            // carries the Guid assigned in the initializer.
            await _context.ProductRepository.AddAsync(targetEntity);
            await _context.CommitAsync();
            var result = new CommandResult(targetEntity.Id);
            return result;
        }
    }
}
