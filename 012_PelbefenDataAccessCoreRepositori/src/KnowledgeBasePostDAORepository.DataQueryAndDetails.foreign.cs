using AutoMapper;
using LinqKit;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class KnowledgeBasePostDAORepository : CRUDDAORepository<KnowledgeBasePost, KnowledgeBasePostEF>
    {
        /// <summary>
        /// Retrieves a paginated list of knowledge base posts based on the specified query parameters asynchronously.
        /// </summary>
        /// <remarks>
        /// The returned result can be used to implement paging controls or load larger datasets incrementally.
        /// Ensure that the query parameters are valid before calling this method to avoid runtime errors.
        /// </remarks>
        /// <param name="dataQuery">The query parameters that define filtering, sorting, and paging for the knowledge base posts to retrieve.
        /// Cannot be null.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a DataAccessResult with a
        /// list of KnowledgeBasePostListDto items that match the query parameters.</returns>
        public new async Task<DataAccessResult<KnowledgeBasePostListDto>> GetByDataQueryAsync(DataQuery dataQuery)
        {
            // Exceptions are written to the console and rethrown with 'throw;', which keeps the
            // original stack trace for callers.
            try
            {
                return await GetFilteredListAsync(
                    dataQuery: dataQuery,
                    entityToDtoExpression: (queryable) => queryable.Select(x => new KnowledgeBasePostListDto()
                    {
                        Id = x.Id,
                        Title = x.Title,
                        CreatedAt = x.CreatedAt.Value,
                        AssignedToPersonName = x.NewestModification.AssignedTo != null ? x.NewestModification.AssignedTo.Name : "",
                        CategoryId = x.Category.Id
                    })
                );
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Same projection as GetForIssueCategoryAsync, but without the category restriction or the
        /// title search. Only the access levels and the DataQuery narrow the result.
        /// </summary>
        public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetAllCategoryAsync(List<Domain.Entities.AccessLevels.Levels.KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery)
        {
            try
            {

                // The query-side filter is disabled here too, since the access-level expression
                // already filters the queryable.
                var result = await GetFilteredListAsync(
                    dataQuery: dataQuery,
                    accessLevels: accesslevels,
                    disableAuthorizationFilter: true,
                    entityToDtoExpression: (queryable) =>
                        accesslevels.GetDataAccessLevelExpression<KnowledgeBasePost>().Invoke(queryable)

                            .Select(x => new KnowledgeBasePostSummaryDto()
                            {
                                Id = x.Id,
                                Title = x.Title,
                                Created = x.CreatedAt.Value,
                                ModificationDate = x.ModifiedAt,
                                UsageCount = x.Usages.Count,
                                ShareCount = x.SharedWithPersons.Count + x.SharedWithGroups.Count,
                                CategoryName = x.Category.Name,
                                CategoryJson = (x.Category == null) ? null : x.Category.Json,
                                CreatedByName = x.CreatedBy != null ? x.CreatedBy.ShortName : "",
                                Comment = x.NewestModification == null || x.NewestModification.PublishInformation == null ? null : x.NewestModification.PublishInformation.Comment,
                                TicketsMinutesSavedByKBPost = x.Usages.Where(x => x.Job != null && x.Job.TimeWorkedInHours.HasValue).Select(x => Convert.ToInt32(x.Job.TimeWorkedInHours.Value * 60)).Sum(),
                                TicketLinks = x.Usages.Select(x => new LinkTitleDto()
                                {
                                    Id = x.JobId.ToString(),
                                    Title = x.Job.Ticket.Label
                                }).ToList(),
                                NewestModificationOrganization = $"{(x.NewestModification.ModifiedBy ?? x.CreatedBy).Organization.Name}",
                                ShareList = x.SharedWithGroups.Select(y => new LinkTitleDto { Id = y.PolicyGroupId.ToString(), Title = y.PolicyGroup.Name }).Concat(x.SharedWithPersons.Select(y => new LinkTitleDto { Id = y.PersonId.ToString(), Title = y.Person.ShortName })).ToList(),
                            })
                );
                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }

        }


        /// <summary>
        /// Hides the base method via 'new', so a call through a base-typed reference runs the base
        /// version instead of this one.
        /// </summary>
        public new async Task<DataAccessResult<KnowledgeBasePostListWithDetailsDto>> GetByDataQueryWithDetailsAsync(DataQuery dataQuery)
        {
            try
            {
                // Each usage's hours are converted to whole minutes before summing, for example
                // 1.5 h gives 90 and 0.26 h gives 16 (15.6 rounded), so the total is 106. Usages
                // without a job or without hours count as zero.
                return await GetFilteredListAsync(
                    dataQuery: dataQuery,
                    entityToDtoExpression: (queryable) => queryable.Select(x => new KnowledgeBasePostListWithDetailsDto()
                    {
                        Id = x.Id,
                        Title = x.Title,
                        CreatedAt = x.CreatedAt.Value,
                        AssignedToPersonName = x.NewestModification.AssignedTo != null ? x.NewestModification.AssignedTo.Name : "",
                        Category = x.Category,
                        Fact = x.NewestModification != null ? x.NewestModification.Subject : "",
                        NewestModification = x.NewestModification,
                        OriginalCreatedBy = x.CreatedBy,
                        NewestModificationOrganization = $"{(x.NewestModification.ModifiedBy ?? x.CreatedBy).Organization.Name}",
                        TicketsMinutesSavedByKBPost = x.Usages.Where(x => x.Job != null && x.Job.TimeWorkedInHours.HasValue).Select(x => Convert.ToInt32(x.Job.TimeWorkedInHours.Value * 60)).Sum(),
                    })
                );
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        public async Task<KnowledgeBasePostOutDto> GetOutDtoById(Guid id)
        {
            try
            {
                // FindAsync looks up the primary key and returns null when no post has this id.
                var item = await QueryableDAOContext.KnowledgeBasePost.FindAsync(id);

                // The entity is mapped through the custom profile, so the output shape comes from
                // the AutoMapper configuration and not from this method.
                return ReverseMapAndMapUsingCustomProfile<KnowledgeBasePostOutDto>(item);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Maps a dictionary to an object of type KnowledgeBasePostListWithDetailsDto.
        /// </summary>
        /// <remarks>If the provided properties dictionary is null, the method returns null. All relevant
        /// keys in the dictionary will be mapped to their corresponding properties in the DTO. Keys that do not
        /// correspond to any property on KnowledgeBasePostListWithDetailsDto will be ignored.</remarks>
        /// <param name="properties">A dictionary containing property names and values to map onto the returned object. The keys should match the
        /// property names of KnowledgeBasePostListWithDetailsDto, and the values should be compatible with those property types.</param>
        /// <returns>An instance of KnowledgeBasePostListWithDetailsDto populated with values from the dictionary, or null if the
        /// input dictionary is null.</returns>
        public KnowledgeBasePostListWithDetailsDto? MapDtoProperties(Dictionary<string, dynamic>? properties)
        { 
            // A null dictionary gives null, while an empty dictionary gives a DTO with all
            // defaults.
            if(properties == null)
                return null;

            // Create the instance
            var dto = new KnowledgeBasePostListWithDetailsDto();
            // Reflection runs against this exact DTO type, so only its public instance properties
            // can be set.
            var type = typeof(KnowledgeBasePostListWithDetailsDto);

            // Explicitly get the property to bypass compiler inaccessibility checks
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty;

            // If a value's runtime type can't be assigned to the property, SetValue throws, and
            // keys handled before it have already been set.
            foreach (var kvp in properties)
            {
                // Property lookup is case-sensitive with these flags, so a key must match the
                // property name exactly. A key with no matching property is skipped silently.
                var propInfo = type.GetProperty(kvp.Key, flags);

                // We can now assign regardless of the 'set' modifier (init, public, or otherwise)
                propInfo?.SetValue(dto, kvp.Value);
            }

            // Properties not named in the dictionary keep their default values.
            return dto;
        }

        /// <summary>
        /// Lists posts whose category names issueCategoryId as its responsible issue category,
        /// limited by the given access levels. The title search applies only when that category's
        /// description carries the smart ticket search code.
        /// </summary>
        public async Task<DataAccessResult<KnowledgeBasePostSummaryDto>> GetForIssueCategoryAsync(Guid issueCategoryId, List<Domain.Entities.AccessLevels.Levels.KnowledgeBaseDataAccessLevel> accesslevels, DataQuery dataQuery)
        {
            // Same pattern: the error is logged, then rethrown unchanged.
            try
            {
                // Absent key gives null, and the title filter below is then added with a null
                // value.
                string? searchText = dataQuery.CustomData.ContainsKey("searchText") ? dataQuery.CustomData["searchText"] : null;

                // A failed category lookup is only logged, so the query still runs, just without
                // the title filter.
                try
                { 
                    // Check if category description contains the smart ticket search tag
                    var parentCategory = await _context.IssueCategory
                        .FirstOrDefaultAsync(x => x.Id == issueCategoryId);

                    //if we find a categroy that needs a smart search issue, we filter the knowledge base posts based on the searchText
                    if (parentCategory != null && parentCategory.Description != null && parentCategory.Description.Contains(Pelbefen.Domain.Enums.Initiative.UseInitiative.SmartTicketSearch.Code(), StringComparison.OrdinalIgnoreCase))
                    {
                        // This appends to the caller's DataQuery, so the filter stays on that
                        // object after the call. Passing the same instance again adds a second
                        // identical filter.
                        dataQuery.Filtering.Filters.Add(new Utilities.DataQueries.Filtering.Filter()
                        {
                            PropertyName = "title",
                            Operatorvalue = Utilities.DataQueries.Filtering.Filter.Operator.Contains,
                            Value = searchText
                        });
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }



                // Access levels are applied inside the projection through
                // GetDataAccessLevelExpression, and the built-in authorization filter is turned
                // off for this query.
                var result = await GetFilteredListAsync(
                    dataQuery: dataQuery,
                    accessLevels: accesslevels,
                    disableAuthorizationFilter: true,
                    entityToDtoExpression: (queryable) =>
                        accesslevels.GetDataAccessLevelExpression<KnowledgeBasePost>().Invoke(queryable)
                            .Where(x => x.Category.ResponsibleIssueCategoryId == issueCategoryId)
                            .Select(x => new KnowledgeBasePostSummaryDto()
                            {
                                Id = x.Id,
                                Title = x.Title,
                                Created = x.CreatedAt.Value,
                                ModificationDate = x.ModifiedAt,
                                UsageCount = x.Usages.Count,
                                ShareCount = x.SharedWithPersons.Count + x.SharedWithGroups.Count,
                                CategoryName = x.Category.Name,
                                CategoryJson = (x.Category == null) ? null : x.Category.Json,
                                CreatedByName = x.CreatedBy != null ? x.CreatedBy.ShortName : "",
                                Comment = x.NewestModification == null || x.NewestModification.PublishInformation == null ? null : x.NewestModification.PublishInformation.Comment,
                                TicketsMinutesSavedByKBPost = x.Usages.Where(x => x.Job != null && x.Job.TimeWorkedInHours.HasValue).Select(x => Convert.ToInt32(x.Job.TimeWorkedInHours.Value * 60)).Sum(),
                                TicketLinks = x.Usages.Select(x => new LinkTitleDto()
                                {
                                    Id = x.JobId.ToString(),
                                    Title = x.Job.Ticket.Label
                                }).ToList(),
                                NewestModificationOrganization = $"{(x.NewestModification.ModifiedBy ?? x.CreatedBy).Organization.Name}",
                                ShareList = x.SharedWithGroups.Select(y => new LinkTitleDto { Id = y.PolicyGroupId.ToString(), Title = y.PolicyGroup.Name }).Concat(x.SharedWithPersons.Select(y => new LinkTitleDto { Id = y.PersonId.ToString(), Title = y.Person.ShortName })).ToList(),
                            })
                );
                // The result is returned as built by GetFilteredListAsync, which applies the
                // paging, sorting and filters from dataQuery.
                return result;
            }
            catch (Exception e)
            {
                // Only the outer failures reach here; errors from the category lookup are handled
                // by the inner catch.
                Console.WriteLine(e.Message);
                throw;
            }

        }
        }
    }
