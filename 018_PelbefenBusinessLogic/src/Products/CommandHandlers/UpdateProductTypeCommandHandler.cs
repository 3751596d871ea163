/*
 * Updates a product type. Handle first stores the name and description translations. It then
 * writes the resulting translation ids, the update time and the calling user onto the command
 * itself. Finally it hands that command to the base update handler, which works on the ProductType
 * repository that GetCRUDDAORepository supplies.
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

namespace Pelbefen.BusinessLogic.Products.CommandHandlers
{
    public class UpdateProductTypeCommandHandler : UpdateCommandHandler<UpdateProductTypeCommand, ProductType>
    {
        private readonly ICallingUserService callingUserService;
        private readonly TranslationService translationService;

        public UpdateProductTypeCommandHandler(
            DAOContext context,
            ICallingUserService callingUserService,
            IMapper mapper,
            TranslationService translationService
           ) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.translationService = translationService;
        }

        /// <summary>
        /// The base handler is given the ProductType repository to perform the update.
        /// </summary>
        protected override ICRUDDAORepository<ProductType> GetCRUDDAORepository()
        {
            return _context.ProductTypeRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateProductTypeCommand request, CancellationToken cancellationToken)
        {
            // The translations are keyed "ProductType_Name" and "ProductType_Description". If
            // either call returns null, the id already sent on the request stays in place.
            var nameTranslation = await this.translationService.AddOrUpdate(request.Name, "ProductType_Name");
            var descriptionTranslation = await this.translationService.AddOrUpdate(request.Description, "ProductType_Description");

            request.NameId = nameTranslation?.Id ?? request.NameId;
            request.DescriptionId = descriptionTranslation?.Id ?? request.DescriptionId;
            // These values are set on the request, not on an entity, so they only reach the stored
            // row through base.Handle's mapping.
            request.UpdatedDate = DateTime.Now;
            request.UpdatedByUserId = callingUserService.IdentityId;

            // The base handler gets the same cancellation token, and its result is returned
            // unchanged.
            return await base.Handle(request, cancellationToken);
        }
    }
}
