using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Queries;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Discovery.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Enums;
using Pelbefen.DevicesDiscovery.Domain.Entities;
using Pelbefen.Domain.Entities.Access;
using Pelbefen.Domain.Entities.Enums;
using Pelbefen.Domain.Entities.Organisation;
using Pelbefen.DevicesDiscovery.Domain.Enums;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Domain.Entities.Products.Attributes;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Access.GroupSettings;
using Pelbefen.Web.DTO.Core.Discovery.DeviceFilter;
using Pelbefen.Web.DTO.Core.Discovery.DevicesFilter;
using Pelbefen.Web.DTO.Core.GroupSystemSettings;
using Pelbefen.Web.DTO.Core.Queries;
using Pelbefen.Web.DTO.Core.Transport;
using Pelbefen.Web.DTO.Discovery.AlertEvents;
using Pelbefen.Web.DTO.Discovery.AlertEvents.Queries;
using Pelbefen.Web.DTO.Discovery.Device.Queries;
using Pelbefen.Web.DTO.Discovery.DevicesFilter;
using Pelbefen.Web.DTO.Discovery.EndpointAlertSettings;
using Pelbefen.Web.DTO.Discovery.MapDevice.Queries;
using Pelbefen.Web.DTO.Discovery.MapDevices;
using Pelbefen.Web.DTO.Discovery.MapDevices.Queries;
using Pelbefen.Web.DTO.Tariffs;
using Pelbefen.Web.DTO.Tariffs.Queries;
using Pelbefen.Web.DTO.Project;
using Pelbefen.Web.DTO.Project.Queries;                      // query DTO
using Pelbefen.Domain.Entities.Core; 
using Pelbefen.Utilities.Enums;  

namespace Pelbefen.BusinessLogic.Products.QueryHandlers
{
    /// <summary>
    /// Lists products for inline selection. The request, the asset type id and the product ids are
    /// passed to the repository, and its result is returned unmapped.
    /// </summary>
    public class GetProductListInlineListQueryHandler : GetListQueryHandler<GetProductListInlineListQuery, Product>, IRequestHandler<GetProductListInlineListQuery, ICommandResult>
    {

        public GetProductListInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Product> GetReadDAORepository()
            => isr.ProductRepository;

        public override async Task<ICommandResult> Handle(GetProductListInlineListQuery request, CancellationToken cancellationToken)
        {
            
            // AssetTypeId and ProductIds go straight to the repository, so any filtering by asset
            // type or by id is done there, not in this handler.
            return new CommandResult(
                 (await isr
                     .ProductRepository
                     .GetAllForListAsync(request, request.AssetTypeId, request.ProductIds))
             );
        }
    }
}
