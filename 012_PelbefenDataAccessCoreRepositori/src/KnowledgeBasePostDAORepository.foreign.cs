/*
 * Collects a knowledge base category and all of its descendants, then returns them as mapped
 * domain categories. A local iterator walks the child collections depth-first and yields each
 * category before its children.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Specifications.KnowledgeBases;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {


        public DataAccessResult<KnowledgeBaseCategory> GetCategoryChildsRecuresive(Guid KnowledgeBaseCategoryId)
        {
            var entity = _context.KnowledgeBaseCategory.Find(KnowledgeBaseCategoryId);

            // The order is pre-order. For a root A with children B and C, where B has a child D,
            // the list is A, B, D, C.
            var categories = GetExpiredCatChilds(entity).ToList();

            var result = new DataAccessResult<KnowledgeBaseCategory>(mapper.Map<List<KnowledgeBaseCategory>>(categories));

            return result;

            static IEnumerable<KnowledgeBaseCategoryEF> GetExpiredCatChilds(KnowledgeBaseCategoryEF item)
            {
                yield return item;
                // A null child collection ends that branch without an error, and the recursion
                // goes on with the next sibling.
                if (item.KnowledgeBaseCategoryEF1 != null)
                    foreach (var child in item.KnowledgeBaseCategoryEF1)
                        foreach (var grandChild in GetExpiredCatChilds(child))
                            yield return grandChild;
            }
        }
    }
}
