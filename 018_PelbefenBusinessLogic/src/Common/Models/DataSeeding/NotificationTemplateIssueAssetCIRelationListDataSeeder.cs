using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public partial class NotificationTemplateIssueAssetCIRelationListDataSeeder : IDataSeeder
    {
    }
} 
