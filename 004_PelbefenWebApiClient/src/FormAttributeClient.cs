/*
 * Reads form attribute definitions from the api/core/FormAttributes route in several shapes. The
 * list methods register the "Attribute" include through AddWith, set filter fields on the
 * inherited _queryDto and then call the inherited GetAllAsync. Any field a method does not assign
 * keeps whatever value earlier calls left on that object. The visibility methods instead POST a
 * dedicated query object as the body to a named sub-path of the route, and two methods POST to
 * literal paths outside it. The With methods return the client itself so includes can be chained
 * ahead of a fetch.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Shared;
using Flurl;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// Read-only client whose list filter object is a GetFormAttributeListQuery, held by the base
    /// class as _queryDto.
    /// </summary>
    public class FormAttributeClient : NewBaseReadClient<FormAttributeDto, GetFormAttributeListQuery>
    {
        public FormAttributeClient(WebApiClient apiClient)
            : base(apiClient, "api/core/FormAttributes") { }
        public Task<List<FormAttributeDto>> GetTopLevelAttributesAsync(Guid? formId)
        {
            // ParentAttributeId is cleared and IgnoreParentAttributeId forced to false, so a
            // parent id or ignore flag left on _queryDto by an earlier call on this instance does
            // not carry into this request.
            AddWith("Attribute");
            _queryDto.FormId = formId;
            _queryDto.ParentAttributeId = null;
            _queryDto.IgnoreParentAttributeId = false;
            return GetAllAsync();
        }
        /// <summary>
        /// With parentAttributeId left at its default null, this assigns exactly the same fields as
        /// GetTopLevelAttributesAsync.
        /// </summary>
        public Task<List<FormAttributeDto>> GetChildAttributesAsync(Guid? formId, Guid? parentAttributeId = null)
        {
            AddWith("Attribute");
            _queryDto.FormId = formId;
            _queryDto.ParentAttributeId = parentAttributeId;
            _queryDto.IgnoreParentAttributeId = false;
            return GetAllAsync();
        }
        public Task<List<FormAttributeDto>> GetAllAttributesAsync(Guid? formId)
        {
            AddWith("Attribute");
            _queryDto.FormId = formId;
            // Only the flag is set here; ParentAttributeId is not touched, so whatever parent id
            // _queryDto already holds stays on the object, and the true flag is what separates
            // this call from the two above.
            _queryDto.IgnoreParentAttributeId = true;
            return GetAllAsync();
        }
        public Task<List<FormAttributeDto>> GetAllAsync(MHModule module)
        {
            AddWith("Attribute");
            // Only Module is assigned, so FormId, the parent fields and DefaultForm keep the
            // values earlier calls on this instance left on _queryDto.
            _queryDto.Module = module;
            return GetAllAsync();
        }
        /// <summary>
        /// Unlike the other visibility methods, this one calls AddWith and writes the current
        /// _queryDto into the query string as well as sending a body.
        /// </summary>
        public Task<ApiResponse<FormAttributesVisibilityDto>> GetAllVisibleAttributeForForm(Guid formId, FormDefinitionType type, Guid? issueCategoryId, Guid? issueStatusId, Guid? issueId, List<AttributeValueForManipulationDto> issueAttributes)
        {
            AddWith("Attribute");
            var uri = this._routeUri
                .AppendPathSegment("AllVisibleAttributeForIssue")
                .SetQueryParams(_queryDto, Flurl.NullValueHandling.NameOnly);
            // The real filter travels in the body: form id, definition type, the optional
            // category, status and issue ids, and the caller's attribute values.
            var stuff = new Pelbefen.Web.DTO.Core.FormAttribute.Queries.GetFormVisibleAttributeForIssueListQuery()
            {
                FormId = formId,
                FormDefinitionType = type,
                IssueCategoryId = issueCategoryId,
                IssueStatusId = issueStatusId,
                AttributeValueList = issueAttributes,
                IssueId = issueId,
            };

            // Returns the ApiResponse wrapper, so status code and content come back together
            // rather than as a bare DTO.
            return this._client.PostAsync<FormAttributesVisibilityDto>(uri, stuff);
        }
        /// <summary>
        /// Posts with no query string and no AddWith call; the caller's issueAttributes list goes
        /// into AttributeValueList unchanged.
        /// </summary>
        public Task<ApiResponse<List<FormAttributeDto>>> GetAllVisibleAttributeForDocument(Guid? formId, List<AttributeValueForManipulationDto> issueAttributes, Guid? documentTypeId)
        {
            var uri = this._routeUri
                .AppendPathSegment("AllVisibleAttributeForDocument");
            var stuff = new Pelbefen.Web.DTO.Core.FormAttribute.Queries.GetFormVisibleAttributeForDocumentListQuery()
            {
                FormId = formId,
                AttributeValueList = issueAttributes,
                DocumentTypeId = documentTypeId
            };

            return this._client.PostAsync<List<FormAttributeDto>>(uri, stuff);
        }
        /// <summary>
        /// Same shape as the document variant, keyed by asset type instead of document type.
        /// </summary>
        public Task<ApiResponse<List<FormAttributeDto>>> GetAllVisibleAttributeForAsset(Guid? formId, List<AttributeValueForManipulationDto> assetAttributes, Guid? assetTypeId)
        {
            var uri = this._routeUri
                .AppendPathSegment("AllVisibleAttributeForAsset");
            var stuff = new Pelbefen.Web.DTO.Core.FormAttribute.Queries.GetFormVisibleAttributeForAssetListQuery()
            {
                FormId = formId,
                AttributeValueList = assetAttributes,
                AssetTypeId = assetTypeId
            };

            return this._client.PostAsync<List<FormAttributeDto>>(uri, stuff);
        }
        /// <summary>
        /// organizationTypeId is a non-nullable Guid here, while formId may be null.
        /// </summary>
        public Task<ApiResponse<List<FormAttributeDto>>> GetAllVisibleAttributeForOrganization(Guid? formId, Guid organizationTypeId, List<AttributeValueForManipulationDto> issueAttributes)
        {
            var uri = this._routeUri
                .AppendPathSegment("AllVisibleAttributeForOrganization");
            var stuff = new Pelbefen.Web.DTO.Core.FormAttribute.Queries.GetFormVisibleAttributeForOrganizationListQuery()
            {
                FormId = formId,
                OrganizationTypeId = organizationTypeId,
                AttributeValueList = issueAttributes,
            };

            return this._client.PostAsync<List<FormAttributeDto>>(uri, stuff);
        }
        public Task<List<FormAttributeDto>> GetAllForDefaultFormAsync(FormDefinitionType type)
        {
            AddWith("Attribute");
            // FormId is not reset here, so a form id set by an earlier call on this instance
            // remains on _queryDto alongside DefaultForm true.
            _queryDto.DefaultForm = true;
            _queryDto.FormDefinitionType = type;
            return GetAllAsync();
        }

        public Task<List<FormAttributeDto>> GetAllForForm(Guid id)
        {
            AddWith("Attribute");
            _queryDto.FormId = id;
            // DefaultForm is set to false explicitly, so a true left by GetAllForDefaultFormAsync
            // on this instance does not carry into this form-specific request.
            _queryDto.DefaultForm = false;
            return GetAllAsync();
        }

        public async Task<List<FormAttributeDto>> GetRegisterAccountFormAttributes(Guid tenantId)
        {
            var stuff = new Pelbefen.Web.DTO.Core.FormAttribute.Queries.GetRegisterAccountFormAttributeListQuery()
            {
                TenantId = tenantId
            };
            // Uses a literal path under api/core/Accounts instead of _routeUri, and neither
            // _queryDto nor any With include is involved.
            return await this._client.PostAsync<List<FormAttributeDto>>($"api/core/Accounts/GetRegisterAccountFormAttributes", stuff);
        }

        public async Task<List<FormAttributeDto>> GetAnonymousIssueFormAttributes(Guid dralaDexId)
        {
            var stuff = new Pelbefen.Web.DTO.Core.FormAttribute.Queries.GetAnonymousIssueFormAttributeListQuery()
            {
                DralaDexId = dralaDexId
            };
            // Same pattern against a literal api/HelpDesk/Issues path, with the query keyed by
            // DralaDexId.
            return await this._client.PostAsync<List<FormAttributeDto>>($"api/HelpDesk/Issues/GetAnonymousIssueFormAttributes", stuff);
        }
        public Task<ApiResponse<List<FormAttributeDto>>> GetFormAttributesForAssetBulkEdit(List<Guid> assetIds)
        {
            var uri = this._routeUri
                .AppendPathSegment("GetFormAttributesForAssetBulkEdit");
            var stuff = new Pelbefen.Web.DTO.Core.FormAttribute.Queries.GetFormAttributesForAssetBulkEditQuery()
            {
                AssetIds = assetIds
            };

            // The asset id list is sent in the POST body; an empty list still produces a request.
            return this._client.PostAsync<List<FormAttributeDto>>(uri, stuff);
        }
        /// <summary>
        /// Returns this, so includes chain before a fetch, e.g.
        /// WithAttributeLabel().WithChildren().GetAllForForm(id) registers both paths before the
        /// list call adds "Attribute".
        /// </summary>
        public FormAttributeClient WithAttributes()
        {
            AddWith("Attribute");
            return this;
        }
        public FormAttributeClient WithAttributeLabel()
        {
            AddWith("Attribute.Label.Entries");
            return this;
        }
        public FormAttributeClient WithChildren()
        {
            // Dotted include path, passed to AddWith as one string.
            AddWith("Children.Attribute");
            return this;
        }
    }
}
