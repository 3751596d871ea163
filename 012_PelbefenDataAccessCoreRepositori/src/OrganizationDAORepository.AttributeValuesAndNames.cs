using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Organizations;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Provides repository functionality for managing and querying <see cref="Organization"/> entities.
    /// </summary>
    public partial class OrganizationDAORepository : CRUDDAORepository<Organization, OrganizationEF>
    {
        #region Public Methods

        #region Numeric

        /// <summary>
        /// Retrieves the numeric attribute value defined by the attribute identifier for a specified organization.
        /// </summary>
        /// <param name="organizationId">The unique identifier of the organization.</param>
        /// <param name="attributeId">The unique identifier of the attribute to retrieve the value for.</param>
        /// <returns>The attribute's numeric value as a nullable double, or null if the attribute or value is not found.</returns>
        public async Task<double?> GetOrganizationNumericAttributeValue(Guid organizationId, Guid attributeId)
        {
            // Both levels fall back to null, so a missing organization and an organization without
            // this attribute give the same result. With several matching values, no ordering is
            // applied, so any one of them may be returned.
            var value = await this.GetEntityRepository()
                       .Where(x => x.Id == organizationId)
                       .Select(x => x.AttributeValues.Where(x => x.DefinitionId == attributeId).Select(x => x.NumericValue).FirstOrDefault()).FirstOrDefaultAsync();

            // Null here means either no organization or no numeric value for the attribute.
            return value;
        }
        #endregion Numeric

        #region Text

        /// <summary>
        /// Retrieves the text representations of all attribute values defined by the specified attribute identifier for the given organization.
        /// </summary>
        /// <param name="organizationId">
        /// The unique identifier of the organization.
        /// </param>
        /// <param name="attributeId">
        /// The unique identifier of the attribute to retrieve the values for.
        /// </param>
        /// <returns>
        /// A list of strings representing all attribute values associated with the specified attribute identifier for the organization.
        /// Returns an empty list if no attribute values are found.
        /// </returns>
        public async Task<List<string>> GetOrganizationTextAttributeValue(Guid organizationId, Guid attributeId)
        {
            // Values with a null or empty string are filtered out in the query, so the list holds
            // only non-empty texts. When no organization has this id, FirstOrDefaultAsync yields
            // null rather than a list.
            var value = await this.GetEntityRepository()
                       .Where(x => x.Id == organizationId)
                       .Select(x => x.AttributeValues.Where(x => x.DefinitionId == attributeId && !string.IsNullOrEmpty(x.StringValue)).Select(x => x.StringValue).ToList()).FirstOrDefaultAsync();

            // Callers receive null when the organization is absent and an empty list when it
            // exists without matching values.
            return value;
        }

        #endregion Text

        #region Name

        /// <summary>
        /// Retrieves a mapping of organization IDs to their corresponding names.
        /// </summary>
        /// <remarks>The returned dictionary uses the organization's ID as the key and its name as the
        /// value. The mapping reflects the current state of the database at the time of the call.</remarks>
        /// <returns>A dictionary where each key is the unique identifier of an organization and each value is the name of that
        /// organization. The dictionary will be empty if no organizations are found.</returns>
        public async Task<Dictionary<Guid, string>> GetOrganizationNames()
        {
            // Projecting to Id and Name reads only those two columns, and the anonymous results
            // are not tracked by the context.
            var names = await this._context.Organization
                .Select(x => new { x.Id, x.Name })
                .ToListAsync();

            // ToDictionary throws if two rows share an Id, so each organization must have exactly
            // one row.
            return names.ToDictionary(x => x.Id, x => x.Name);
        }

        /// <summary>
        /// Retrieves the names of organizations based on their unique identifiers.
        /// </summary>
        /// <remarks>The method executes a database query to fetch organization names, which may involve
        /// asynchronous operations. Ensure that the provided organization IDs are valid and exist in the
        /// database.</remarks>
        /// <param name="organizationids">A list of unique identifiers representing the organizations for which to retrieve names. Cannot be null.</param>
        /// <returns>A dictionary where the keys are organization IDs and the values are the corresponding organization names.
        /// If an ID does not match any organization, it will not be included in the result.</returns>
        public async Task<Dictionary<Guid, string>> GetOrganizationNames(List<Guid> organizationids)
        {
            // Contains is translated into a set filter in the query. Repeated ids in the list
            // match the same row once, and an empty list yields an empty dictionary.
            var names = await this._context.Organization
                .AsNoTracking()
                .Where(x => organizationids.Contains(x.Id))
                .Select(x => new { x.Id, x.Name })
                .ToListAsync();

            // Ids that match no organization are simply absent as keys. Looking them up with the
            // indexer throws, so callers should use TryGetValue.
            return names.ToDictionary(x => x.Id, x => x.Name);
        }

        #endregion Name

        #endregion Public Methods

    }
}
