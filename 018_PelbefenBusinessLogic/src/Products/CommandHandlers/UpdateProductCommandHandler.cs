/*
 * Updates an existing product from an UpdateProductCommand and saves it. Handle loads the product
 * by id and returns NotFound if it is missing. Otherwise it stores the name and description
 * translations and stamps the update time and user. It then maps the attribute values and resolves
 * the linked task template definition from its ITM id through the Helix API before editing and
 * committing. Unlike the product type handler, it does all of the work itself and does not call
 * base.Handle.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.CMDB;
using System.Security.Claims;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Products;
using AutoMapper;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Product.Commands;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.Shared.Common;
using static Pelbefen.Domain.Entities.Permissions.Permission;
using Pelbefen.BusinessLogic.Extensions.Services;

namespace Pelbefen.BusinessLogic.Products.CommandHandlers
{
    public class UpdateProductCommandHandler : UpdateCommandHandler<UpdateProductCommand, Product>
    {
        private readonly ICallingUserService callingUserService;
        private readonly TranslationService translationService;

        public UpdateProductCommandHandler(
            DAOContext context,
            ICallingUserService callingUserService,
            IMapper mapper,
            TranslationService translationService
           ) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Product> GetCRUDDAORepository()
        {
            return _context.ProductRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateProductCommand request, CancellationToken cancellationToken)
        {
            // The lookup uses a default DataQuery, and only the first returned row is used.
            var dataAccessResult = await _context.ProductRepository.GetAsync(request.Id, new DataQuery());

            var item = dataAccessResult.Data.FirstOrDefault();
            if (item == null)
            {
                return new CommandResult(Utilities.ResultStatus.NotFound);
            }
            // Each text is stored under its own resource key. If AddOrUpdate yields null, the
            // NameId or DescriptionId already on the request is kept instead.
            var nameTranslation = await this.translationService.AddOrUpdate(request.Name, "Product_Name");
            var descriptionTranslation = await this.translationService.AddOrUpdate(request.Description, "Product_Description");

            item.NameId = nameTranslation?.Id ?? request.NameId;
            item.DescriptionId = descriptionTranslation?.Id ?? request.DescriptionId;
            // The timestamp is local time, and the user id comes from the calling user service.
            item.UpdatedDate = DateTime.Now;
            item.UpdatedByUserId = callingUserService.IdentityId;
            // Attribute values from the request are mapped onto the product, scoped to the CMDB
            // module and the Product business object type.
            await new AttributeService(_context, MHModule.CMDB, BusinessObjectType.Product).Map(item, request.AttributeValueList);

            // This stays null when the product has no ITM template id, so the assignment after the
            // block clears any existing TaskTemplateDefinitionId.
            Guid? deploymentTemplateId = null;
            var deploymentTemplateITMId = item.TaskTemplateDefinitionITMId;
            if (deploymentTemplateITMId.HasValue)
            {
                // Mapping the ITM task templates to the correct TaskTemplateDefinition.
                using HelixApiClient helixRestService = await HelixApiClient.CreateDefaultAsync(_context);
                // First throws if no public template has the stored ITM id, which ends the update
                // before EditAsync and CommitAsync run.
                var productRequestTemplate = (await helixRestService.GetPublicTaskTemplates())
                    .Where(x => x.Id == deploymentTemplateITMId.Value).First();
                var taskTemplateDefinition = new Pelbefen.Domain.Entities.Automation.TaskTemplateDefinitionDO(productRequestTemplate);
                // This returns the id of the matching local definition, creating one from the
                // Helix template when needed.
                deploymentTemplateId = await _context.TaskTemplateDefinitionRepository.GetOrCreateTaskTemplateDefinitionIdByITMId(taskTemplateDefinition);
            }
            item.TaskTemplateDefinitionId = deploymentTemplateId;

            // EditAsync must come before CommitAsync, because the commit is what writes the
            // product changes.
            await _context.ProductRepository.EditAsync(item);
            await _context.CommitAsync();

            // On success the result carries the product's id rather than the entity.
            return new CommandResult(item.Id);
        }
    }
}
