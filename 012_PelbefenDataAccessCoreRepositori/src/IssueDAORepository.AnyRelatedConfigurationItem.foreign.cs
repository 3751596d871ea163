using AutoMapper;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Net.WebSockets;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Checks only the entity on the other end of each link, restricted to configuration items
        /// whose type is in ciTypeIds. Items without a type never match.
        /// </summary>
        public async Task<bool> AnyRelatedConfigurationItemWithType(Guid issueId, List<Guid> ciTypeIds) {
            var join = await _context.Issue_Links
                                        .Where(x => x.FirstEntityId == issueId)
                                        .Where(x => _context.ConfigurationItem.Where(c=> c.ConfigurationItemType.Id.HasValue && ciTypeIds.Contains(c.ConfigurationItemType.Id.Value)).Any(c => c.Id == x.SecondEntityId))
                                        .AnyAsync();
            if (join) return true;
            join = await _context.Issue_Links
                                       .Where(x => x.SecondEntityId == issueId)
                                       .Where(x => _context.ConfigurationItem.Where(c => c.ConfigurationItemType.Id.HasValue && ciTypeIds.Contains(c.ConfigurationItemType.Id.Value)).Any(c => c.Id == x.FirstEntityId))
                                       .AnyAsync();
 
            return join;
        }

        /// <summary>
        /// Items with no type are excluded here as well, so an untyped item counts as neither
        /// matching nor different. An empty ciTypeIds list matches every typed item.
        /// </summary>
        public async Task<bool> AnyRelatedConfigurationItemWithDifferentType(Guid issueId, List<Guid> ciTypeIds)
        {
            var join = await _context.Issue_Links
                                        .Where(x => x.FirstEntityId == issueId)
                                        .Where(x => _context.ConfigurationItem.Where(c => c.ConfigurationItemType.Id.HasValue && !ciTypeIds.Contains(c.ConfigurationItemType.Id.Value)).Any(c => c.Id == x.SecondEntityId))
                                        .AnyAsync();
            if (join) return true;
            join = await _context.Issue_Links
                                       .Where(x => x.SecondEntityId == issueId)
                                       .Where(x => _context.ConfigurationItem.Where(c => c.ConfigurationItemType.Id.HasValue && !ciTypeIds.Contains(c.ConfigurationItemType.Id.Value)).Any(c => c.Id == x.FirstEntityId))
                                       .AnyAsync();

            return join;
        }

        /// <summary>
        /// A link may store the issue on either side, so both directions are checked. The second
        /// query runs only when the first finds nothing.
        /// </summary>
        public async Task<bool> AnyRelatedConfigurationItem(Guid issueId) { 
            var join = await _context.Issue_Links
                                        .Where(x => x.LinkType == Pelbefen.Shared.ConfigurationItemRelation.IModified)
                                        .Where(x=> x.FirstEntityId == issueId )
                                        .AnyAsync();
            if (join) return true;
            join = await _context.Issue_Links
                                        .Where(x => x.LinkType == Pelbefen.Shared.ConfigurationItemRelation.IModified)
                                        .Where(x => x.SecondEntityId == issueId)
                                        .AnyAsync();

            return join;
        }
        }
    }
