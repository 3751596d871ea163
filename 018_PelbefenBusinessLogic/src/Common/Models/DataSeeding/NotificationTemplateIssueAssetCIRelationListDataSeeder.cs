using AutoMapper;
using Pelbefen.BusinessLogic.Common.Models.Mapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.DynamicSchema;
using Pelbefen.Shared.DynamicSchema.Core;
using Pelbefen.Shared.DynamicSchema.HelpDesk;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public partial class NotificationTemplateIssueAssetCIRelationListDataSeeder : IDataSeeder
    {
    }
} 
