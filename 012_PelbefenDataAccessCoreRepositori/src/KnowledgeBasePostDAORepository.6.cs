using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {
    }

}
