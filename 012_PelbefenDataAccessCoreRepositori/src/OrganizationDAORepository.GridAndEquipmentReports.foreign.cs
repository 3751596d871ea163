/*
 * Reads organization data in several shapes. The grid query starts from the rows the caller may
 * see, adds a filter for each value that is set, projects to the grid DTO in SQL, then sorts and
 * pages. The request overload first copies its fields onto an inline filter and hands off to that
 * query. A single-organization read loads the entity with its DTO and fills display names in
 * memory. The report methods call stored procedures with positional arguments, and their export
 * variants fix paging at page 1 with 10000 rows.
 */
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Core;
using Pelbefen.Web.DTO.Core.Organization;
using LinqKit;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices.JavaScript;
using DomainEntity = Pelbefen.Domain.Entities.Organizations.Organization;
using EfEntity = Pelbefen.DataAccess.Entities.Models.OrganizationEF;
using FilterEntity = Pelbefen.Web.DTO.Core.Tenant.Organization.OrganizationGridInlineDto;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Kendo.Mvc.UI.Fluent;

namespace Pelbefen.DataAccess.Core.Repositories
{
  public partial class OrganizationDAORepository : CRUDDAORepository<Organization, OrganizationEF>
  {
    /// <summary>
    /// This is the same query as GetGridResult(GetOrganizationsRequest) under an Async-suffixed
    /// name.
    /// </summary>
    public async Task<DataAccessResult<OrganizationGridInlineDto>> GetGridResultAsync(GetOrganizationsRequest? filter)
    {
      // Because filter is typed GetOrganizationsRequest?, this call resolves to the request
      // overload. A null filter therefore becomes page 1 with 50 rows there.
      return await GetGridResult(filter);
    }

    #region Equipment Report

    /// <summary>
    /// The equipment status is always the active-equipment value, and brand and department are
    /// always passed as DBNull. Null paging and sort values are sent as DBNull so the procedure's
    /// own defaults apply.
    /// </summary>
    public async Task<DataAccessResult<EquipmentReportDTO>> GetEquipmentReportByOrganizationId(GridRequestFilter filter)
    {

      SqlParameter filterParam_EquipmentStatusId = new SqlParameter("p_EquipmentStatusId", ((int)AttributeValueConstants.ACTIVE_EQUIPMENT_DICTIONARY_VALUE_ID));
      // The additional attribute prefix is always sent as a database null. Nothing in filter sets
      // it.
      SqlParameter filterParam_AdditionalAttributePrefix = new SqlParameter("p_AdditionalAttributePrefix ", DBNull.Value).EdmToDefault().EdmToDefault();
      // The (object) cast gives both branches of the conditional a common type, because DBNull and
      // a nullable number have no conversion between them. With PageNumber 3 the procedure
      // receives 3, and with null it receives a database null.
      SqlParameter filterParam_PageNo = new SqlParameter("p_PageNo", (filter.PageNumber == null ? DBNull.Value : (object)filter.PageNumber).EdmToDefault());
      SqlParameter filterParam_PageSize = new SqlParameter("p_PageSize", (filter.PageSize == null ? DBNull.Value : (object)filter.PageSize).EdmToDefault());
      // Sort order and sort field are passed on from filter without any check here. They reach the
      // procedure as parameter values, not as part of the command text.
      SqlParameter filterParam_SortOrder = new SqlParameter("p_SortOrder", (filter.SortOrder == null ? DBNull.Value : (object)filter.SortOrder).EdmToDefault());
      SqlParameter filterParam_SortField = new SqlParameter("p_SortField", (filter.SortField == null ? DBNull.Value : (object)filter.SortField).EdmToDefault());
      // In this grid variant the download-file flag is a database null. The export variant below
      // sets it to DOWNLOAD_FILE.
      SqlParameter filterParam_IsDowwnloadFile = new SqlParameter("p_IsDowwnloadFile ", DBNull.Value).EdmToDefault();
      SqlParameter filterParam_BrandId = new SqlParameter("p_BrandId", DBNull.Value).EdmToDefault();
      SqlParameter filterParam_DepartmentName = new SqlParameter("p_DepartmentName", DBNull.Value).EdmToDefault();

      // EXEC passes the arguments by position, so their order in the command text must match the
      // procedure's parameter order; the SqlParameter names alone do not map them.
      return await this.dbExecuter.SqlFromCommand<EquipmentReportDTO>(true, "EXEC [dbo].[SP_EquipmentList_Report] @p_EquipmentStatusId , @p_AdditionalAttributePrefix , @p_PageNo , @p_PageSize , @p_SortOrder , @p_SortField , @p_IsDowwnloadFile , @p_BrandId , @p_DepartmentName"
        , new object[] { filterParam_EquipmentStatusId, filterParam_AdditionalAttributePrefix, filterParam_PageNo, filterParam_PageSize, filterParam_SortOrder, filterParam_SortField, filterParam_IsDowwnloadFile, filterParam_BrandId, filterParam_DepartmentName });
    }

    /// <summary>
    /// This is the export variant. It always requests page 1 with up to 10000 rows, no sort, and
    /// the download-file flag set, so larger result sets are cut off at 10000.
    /// </summary>
    public async Task<DataAccessResult<EquipmentReportDTO>> GetEquipmentReportExportDataByOrganizationId(int clientType = 0, int clientTypeId = 0)
    {

      // All nine arguments keep the grid variant's order. Only paging, sorting and the download
      // flag differ.
      SqlParameter filterParam_EquipmentStatusId = new SqlParameter("p_EquipmentStatusId", ((int)AttributeValueConstants.ACTIVE_EQUIPMENT_DICTIONARY_VALUE_ID));
      SqlParameter filterParam_AdditionalAttributePrefix = new SqlParameter("p_AdditionalAttributePrefix ", DBNull.Value).EdmToDefault().EdmToDefault();
      SqlParameter filterParam_PageNo = new SqlParameter("p_PageNo", 1).EdmToDefault();
      SqlParameter filterParam_PageSize = new SqlParameter("p_PageSize", 10000).EdmToDefault();
      SqlParameter filterParam_SortOrder = new SqlParameter("p_SortOrder", DBNull.Value).EdmToDefault();
      SqlParameter filterParam_SortField = new SqlParameter("p_SortField", DBNull.Value).EdmToDefault();
      // The set download flag is what makes this call differ from a grid call that asks for page 1
      // with 10000 rows.
      SqlParameter filterParam_IsDowwnloadFile = new SqlParameter("p_IsDowwnloadFile ", ((int)AttributeValueConstants.DOWNLOAD_FILE)).EdmToDefault();
      SqlParameter filterParam_BrandId = new SqlParameter("p_BrandId", DBNull.Value).EdmToDefault();
      SqlParameter filterParam_DepartmentName = new SqlParameter("p_DepartmentName", DBNull.Value).EdmToDefault();

      // This is the same command text and argument order as the grid variant, so any change to the
      // procedure's parameter list must be made in both places.
      return await this.dbExecuter.SqlFromCommand<EquipmentReportDTO>(true, "EXEC [dbo].[SP_EquipmentList_Report] @p_EquipmentStatusId , @p_AdditionalAttributePrefix , @p_PageNo , @p_PageSize , @p_SortOrder , @p_SortField , @p_IsDowwnloadFile , @p_BrandId , @p_DepartmentName"
        , new object[] { filterParam_EquipmentStatusId, filterParam_AdditionalAttributePrefix, filterParam_PageNo, filterParam_PageSize, filterParam_SortOrder, filterParam_SortField, filterParam_IsDowwnloadFile, filterParam_BrandId, filterParam_DepartmentName });
    }


    /// <summary>
    /// Same paging and sort handling as the equipment report, calling the set-up master procedure
    /// with five positional arguments.
    /// </summary>
    public async Task<DataAccessResult<EquipmentReportDTO>> GetBySetUpMasterSetUpDefinationValue(GridRequestFilter filter)
    {

      // This procedure takes no status, download, brand or department argument. Its prefix
      // argument is always a database null.
      SqlParameter filterParam_AdditionalAttributePrefix = new SqlParameter("p_AdditionalAttributePrefix ", DBNull.Value).EdmToDefault().EdmToDefault();
      SqlParameter filterParam_PageNo = new SqlParameter("p_PageNo", (filter.PageNumber == null ? DBNull.Value : (object)filter.PageNumber).EdmToDefault());
      SqlParameter filterParam_PageSize = new SqlParameter("p_PageSize", (filter.PageSize == null ? DBNull.Value : (object)filter.PageSize).EdmToDefault());
      SqlParameter filterParam_SortOrder = new SqlParameter("p_SortOrder", (filter.SortOrder == null ? DBNull.Value : (object)filter.SortOrder).EdmToDefault());
      SqlParameter filterParam_SortField = new SqlParameter("p_SortField", (filter.SortField == null ? DBNull.Value : (object)filter.SortField).EdmToDefault());

      // The five arguments are positional in the order prefix, page number, page size, sort order,
      // sort field, and the array matches the command text in that order.
      return await this.dbExecuter.SqlFromCommand<EquipmentReportDTO>(true, "EXEC [dbo].[SP_SetUpMaster_GetBySetUpMasterSetUpDefinationValue] @p_AdditionalAttributePrefix , @p_PageNo , @p_PageSize , @p_SortOrder , @p_SortField"
        , new object[] { filterParam_AdditionalAttributePrefix, filterParam_PageNo, filterParam_PageSize, filterParam_SortOrder, filterParam_SortField });
    }

    /// <summary>
    /// This is the export variant. It always requests page 1 with up to 10000 rows and no sort.
    /// </summary>
    public async Task<DataAccessResult<EquipmentReportDTO>> GetBySetUpMasterSetUpDefinationValueForExport()
    {

      // Only paging and sorting differ from the grid call above. If the procedure's parameters
      // change, both command texts must be updated together.
      SqlParameter filterParam_AdditionalAttributePrefix = new SqlParameter("p_AdditionalAttributePrefix ", DBNull.Value).EdmToDefault().EdmToDefault();
      SqlParameter filterParam_PageNo = new SqlParameter("p_PageNo", 1).EdmToDefault();
      SqlParameter filterParam_PageSize = new SqlParameter("p_PageSize", 10000).EdmToDefault();
      SqlParameter filterParam_SortOrder = new SqlParameter("p_SortOrder", DBNull.Value).EdmToDefault();
      SqlParameter filterParam_SortField = new SqlParameter("p_SortField", DBNull.Value).EdmToDefault();

      return await this.dbExecuter.SqlFromCommand<EquipmentReportDTO>(true, "EXEC [dbo].[SP_SetUpMaster_GetBySetUpMasterSetUpDefinationValue] @p_AdditionalAttributePrefix , @p_PageNo , @p_PageSize , @p_SortOrder , @p_SortField"
        , new object[] { filterParam_AdditionalAttributePrefix, filterParam_PageNo, filterParam_PageSize, filterParam_SortOrder, filterParam_SortField });
    }
    #endregion

    /// <summary>
    /// Returns false both when the payment term is empty and when no organization has this id,
    /// because the default of bool is false.
    /// </summary>
    public async Task<bool> CheckIfOrganizationPaymentTermIsFilledOut(Guid organizationId)
    {
      // A single boolean is projected in SQL, so only the payment term column is read. The result
      // is true exactly when DefaultSupplierPaymentTermId has a value.
      return await entityRepository.Where(o => o.Id == organizationId).Select(o => o.DefaultSupplierPaymentTermId != null).FirstOrDefaultAsync();
    }
    /// <summary>
    /// Only filter.Id is read here, and every other field of the filter is ignored. Data ends up as
    /// one DTO or as null.
    /// </summary>
    public async Task<DataAccessResult<FilterEntity>> GetEntityById(OrganizationGridInlineFilterDto filter)
    {
      // The entity is loaded together with the projected DTO so that display names can be filled
      // in memory afterwards. Every navigation read below is null-checked, so a navigation that
      // was not loaded with the entity yields a null name instead of throwing.
      var entity = (await (from x in entityRepository where x.Id == filter.Id select new
      {
        Entity = x,
        QueryResult = new FilterEntity()
        {
                Name = x.Name,
                CompanyId = x.CompanyId,
                Email = x.Email,
                DefaultDivisionGlaccountId = x.DefaultDivisionGlaccountId,
                DefaultDepartmentGlaccountId = x.DefaultDepartmentGlaccountId,
                DefaultRoomTypeId = x.DefaultRoomTypeId,
                DefaultSupplierPaymentTerm = x.DefaultSupplierPaymentTerm,
                Id = x.Id,
                Fax = x.Fax,
                GroupId = x.GroupId,
                ParentId = x.ParentId,
                PhoneNumber = x.PhoneNumber,
                defaultGlaccountIdForPodebitor = x.DefaultGLAccountIdForPodebitor,
                SuppliersContactGroupId = x.SuppliersContactGroupId,
                SupplierGroupId = x.SupplierGroupId,
                ContactPeopleGroupId = x.ContactPeopleGroupId,
                AgreementGroupId = x.AgreementGroupId,
                CustomerGroupId = x.CustomerGroupId,
                ZipId = x.ZipId,
                CityId = x.ZipEntity != null ? x.ZipEntity.CityId : null,                
                Leistung1GlaccountId = x.DefaultLeistung1Glaccount,
                Leitung1EntireAmountForceGlaccountId = x.DefaultEntireAmountForceGlaccount,
                UnderlyingRedPostingGLAccountId = x.DefaultRedPostingGlaccount,
                UnderlyingPostingGLAccountId = x.DefaultPostingGlaccount,
                CustomerPostingAccountId = x.DefaultCustomerPostingAccountId,
                ResponsibilityGroupId = x.ResponsibilityGroupId,
                ResponsibilityContactId = x.ResponsibilityContactId,
                HasDeactivationFutureDate = x.HasDeactivationFutureDate,
                HasDeactivationDateTurnoverStock = x.HasDeactivationDateTurnoverStock ?? false,
                IsIncomingInvoiceMandatory = x.IsIncomingInvoiceMandatory,
                IsOutcomingInvoiceMandatory = x.IsOutcomingInvoiceMandatory,
                IsForwardingOrganization = x.IsForwardingOrganzation,
                SendInvoiceImportAlert = x.SendInvoiceImportAlert,                
                DiagnosisTrackBaseUrl = x.DiagnosisTrackBaseUrl,
                DiagnosisTrackActive = x.DiagnosisTrackActive
            }
      }).ToListAsync())
        .Select(x =>
        {
          // The city name needs both the zip and its city. When the zip exists but its city does
          // not, CityId above can be set while CityName stays null.
          x.QueryResult.CityName = x.Entity.ZipEntity != null && x.Entity.ZipEntity.CityEntity != null ? x.Entity.ZipEntity.CityEntity.Name : null;
          x.QueryResult.ContactPeopleGroupName = x.Entity.ContactPeopleGroupEntity != null ? x.Entity.ContactPeopleGroupEntity.Name : null;
          x.QueryResult.DefaultDepartmentGlaccountName = x.Entity.DefaultDepartmentGlaccountEntity != null ? x.Entity.DefaultDepartmentGlaccountEntity.Name : null; 
          x.QueryResult.DefaultDivisionGlaccountName = x.Entity.DefaultDivisionGlaccountEntity != null ? x.Entity.DefaultDivisionGlaccountEntity.Name : null; 
          x.QueryResult.defaultGlaccountForPodebitorName = x.Entity.DefaultGLAccountPodebitorEntity != null ? x.Entity.DefaultGLAccountPodebitorEntity.Name : null;
          x.QueryResult.DefaultRoomTypeName = x.Entity.DefaultRoomTypeEntity != null ? x.Entity.DefaultRoomTypeEntity.Name : null; 
          x.QueryResult.DefaultSupplierPaymentTermName = x.Entity.DefaultSupplierPaymentTermEntity != null ? x.Entity.DefaultSupplierPaymentTermEntity.Name : null; 
          // Here the head organization name is read through OrganizationRelation, while the grid
          // projection takes it from ParentEntity. The two reads can therefore show different
          // names for the same organization.
          x.QueryResult.HeadOrganizationName = x.Entity.OrganizationRelation != null && x.Entity.OrganizationRelation.OrganizationRelationOrganization != null ? x.Entity.OrganizationRelation.OrganizationRelationOrganization.Name : null;
          x.QueryResult.Leistung1GlaccountName = x.Entity.DefaultLeistung1GlaccountEntity != null ? x.Entity.DefaultLeistung1GlaccountEntity.Name : null; 
          x.QueryResult.Leitung1EntireAmountForceGlaccountName = x.Entity.DefaultEntireAmountForceGlaccountEntity != null ? x.Entity.DefaultEntireAmountForceGlaccountEntity.Name : null; 
          x.QueryResult.AgreementGroupName = x.Entity.AgreementGroupEntity != null ? x.Entity.AgreementGroupEntity.Name : null;
          x.QueryResult.CustomerGroupName = x.Entity.CustomerGroupEntity != null ? x.Entity.CustomerGroupEntity.Name : null; 
          x.QueryResult.FederalWageAgreementGroupName = x.Entity.FederalWageAgreementGroupEntity != null ? x.Entity.FederalWageAgreementGroupEntity.Name : null;
          // The group organization's name is stored in the Group property, not in a property
          // ending in Name.
          x.QueryResult.Group = x.Entity.GroupOrganizationEntity != null ? x.Entity.GroupOrganizationEntity.Name : null;
          x.QueryResult.SupplierGroupName = x.Entity.SupplierGroupEntity != null ? x.Entity.SupplierGroupEntity.Name : null;
          x.QueryResult.SuppliersContactGroupName = x.Entity.SuppliersContactGroupEntity != null ? x.Entity.SuppliersContactGroupEntity.Name : null; 
          x.QueryResult.UnderlyingRedPostingGLAccountName = x.Entity.DefaultRedPostingGlaccountEntity != null ? x.Entity.DefaultRedPostingGlaccountEntity.Name : null;
          x.QueryResult.UnderlyingPostingGLAccountName = x.Entity.DefaultPostingGlaccountEntity != null ? x.Entity.DefaultPostingGlaccountEntity.Name : null;
          x.QueryResult.CustomerPostingAccountName = x.Entity.DefaultCustomerPostingAccountEntity != null ? x.Entity.DefaultCustomerPostingAccountEntity.Name : null;
          x.QueryResult.ResponsibilityGroupName = x.Entity.ResponsibilityGroupEntity != null ? x.Entity.ResponsibilityGroupEntity.Name : null;
          x.QueryResult.ResponsibilityContactName = x.Entity.ResponsibilityContactEntity != null ? x.Entity.ResponsibilityContactEntity.Name : null;
          // The contract billing rate name needs both the relation organization and its rate
          // entity. When either is absent the name is null.
          x.QueryResult.ContractBillingRateName = x.Entity.OrganizationRelationOrganization != null && x.Entity.OrganizationRelationOrganization.OrganizationContractBillingRate != null ? x.Entity.OrganizationRelationOrganization.OrganizationContractBillingRate.Name : null;
          // The numbering pattern name comes from the first attribute value whose definition is
          // the numbering pattern attribute. It is null when no such row exists or that row has no
          // dictionary value.
          x.QueryResult.NumberingPatternName = x.Entity.OrganizationAttributeValues != null && x.Entity.OrganizationAttributeValues.Where(y => y.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID) != null 
                                               && x.Entity.OrganizationAttributeValues.Where(y => y.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID).FirstOrDefaultDef() != null
                                               && x.Entity.OrganizationAttributeValues.Where(y => y.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID).FirstOrDefaultDef() != null
                                               && x.Entity.OrganizationAttributeValues.Where(y => y.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID).FirstOrDefaultDef().DictionaryValue != null ? 
                                               x.Entity.OrganizationAttributeValues.Where(y => y.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID).FirstOrDefaultDef().DictionaryValue.Name : null;
          // Only the DTO leaves this stage, and the entity is dropped. FirstOrDefault keeps the
          // first DTO when several rows matched and gives null when none did.
          return x.QueryResult;
        })
        .FirstOrDefault();

      // AffectedRows is 1 only when an organization matched filter.Id; with no match Data is null
      // and AffectedRows is 0.
      return DataAccessResult<FilterEntity>.Success() with { Data = entity, AffectedRows = entity != null ? 1 : 0 };
    }

    /// <summary>
    /// Turns the public request shape into the inline filter and runs the shared grid query. It
    /// never fails on a missing request, because of the fallback below.
    /// </summary>
    public async Task<DataAccessResult<OrganizationGridInlineDto>> GetGridResult(GetOrganizationsRequest? filter)
    {
      // A missing request falls back to the first page with 50 rows.
      if (filter == null)
      {
        filter = new GetOrganizationsRequest { PageNumber = 1, PageSize = 50 };
      }

      // Copies the request onto the inline filter and sets SortOnlyByNames to false, so the
      // name-only ordering is never forced from this path.
      var inlineFilter = new OrganizationGridInlineFilterDto
      {
        SearchValue = filter.SearchValue,
        Id = filter.Id,
        GroupId = filter.GroupId,
        IsDeleted = filter.IsDeleted,
        Url = filter.Url,
        OrganizationBreadcrumb = filter.OrganizationBreadcrumb,
        IsInvoiceLocation = filter.IsInvoiceLocation,
        IsIncomingInvoiceLocation = filter.IsIncomingInvoiceLocation,
        HasDeactivationFutureDate = filter.HasDeactivationFutureDate,
        DefaultUserId = filter.DefaultUserId,
        DefaultUserValue = filter.DefaultUserValue,
        ParentOrganizationId = filter.ParentOrganizationId,
        HasDeactivationDateTurnoverStock = filter.HasDeactivationDateTurnoverStock,
        UserGroupId = filter.UserGroupId,
        ZipId = filter.ZipId,
        CountryId = filter.CountryId,
        CityId = filter.CityId,
        ResponsibilityGroupId = filter.ResponsibilityGroupId,
        ResponsibilityContactId = filter.ResponsibilityContactId,
        IsBuyLocation = filter.IsBuyLocation,
        IsShipLocation = filter.IsShipLocation,
        IsIncomingInvoiceMandatory = filter.IsIncomingInvoiceMandatory,
        TenantIsIncomingInvoiceMandatory = filter.TenantIsIncomingInvoiceMandatory,
        IsOutcomingInvoiceMandatory = filter.IsOutcomingInvoiceMandatory,
        TenantIsOutcomingInvoiceMandatory = filter.TenantIsOutcomingInvoiceMandatory,
        SendInvoiceEmailAlert = filter.SendInvoiceEmailAlert,
        IsForwardingOrganzation = filter.IsForwardingOrganzation,
        IsCostButtonVisible = filter.IsCostButtonVisible,
        IsPostedToFinance = filter.IsPostedToFinance,
        IsProblemButtonVisible = filter.IsProblemButtonVisible,
        IsOrderCancellationByEmailAllowed = filter.IsOrderCancellationByEmailAllowed,
        CompanyId = filter.CompanyId,
        ErpNumber = filter.ErpNumber,
        NumberingPatternId = filter.NumberingPatternId,
        NumberingPatternValue = filter.NumberingPatternValue,
        DefaultGlaccountIdForPodebitorId = filter.DefaultGlaccountIdForPodebitorId,
        Leistung1GlaccountId = filter.Leistung1GlaccountId,
        Leitung1EntireAmountForceGlaccountId = filter.Leitung1EntireAmountForceGlaccountId,
        UnderlyingRedPostingGLAccountId = filter.UnderlyingRedPostingGLAccountId,
        UnderlyingPostingGLAccountId = filter.UnderlyingPostingGLAccountId,
        CustomerPostingAccountId = filter.CustomerPostingAccountId,
        DefaultRoomTypeId = filter.DefaultRoomTypeId,
        DefaultDepartmentGlaccountId = filter.DefaultDepartmentGlaccountId,
        DefaultDivisionGlaccountId = filter.DefaultDivisionGlaccountId,
        DefaultSupplierPaymentTermId = filter.DefaultSupplierPaymentTermId,
        SuppliersGroupId = filter.SuppliersGroupId,
        SupplierGroupId = filter.SupplierGroupId,
        ContactPeopleGroupId = filter.ContactPeopleGroupId,
        ConctractBillingRateGroupId = filter.ConctractBillingRateGroupId,
        CustomerGroupId = filter.CustomerGroupId,
        FederalWageAgrementGroupId = filter.FederalWageAgrementGroupId,
        AgreementGroupId = filter.AgreementGroupId,
        IsValidForInvoiceLocation = filter.IsValidForInvoiceLocation,
        PageNumber = filter.PageNumber,
        PageSize = filter.PageSize,
        SortOnlyByNames = false
      };

      // SortOrder, SortProperty, MinPageSize and MaxPageSize are not set on inlineFilter. On this
      // path, neither the requested sort nor the page-size range takes effect, and pages are cut
      // from rows in whatever order the database returns them.
      return await this.GetGridResult(inlineFilter);
    }

    /// <summary>
    /// Builds one composable query: each filter that is set adds a Where, then the projection, sort
    /// and paging are added. The whole query runs once, at ToListAsync, as a single SQL statement.
    /// </summary>
    public async Task<DataAccessResult<FilterEntity>> GetGridResult(OrganizationGridInlineFilterDto filter)
    {     
      // The permission predicate is applied first, so every optional filter below only narrows
      // rows the caller is allowed to see.
      var query = from e in entityRepository.Where(this.HasRightToGetOrganizationSpecificUpdateSensibleFields) select e;

      if (filter.Id.HasValue)
        query = query.Where(e => e.Id == filter.Id.Value);
      // A null search value skips this filter, but an empty string does not, because Contains with
      // an empty string matches every name. This is a substring test, and its case sensitivity
      // follows the database collation.
      if(filter.SearchValue != null)
      {
        query = query.Where(e => e.Name.Contains(filter.SearchValue));
      }
      if (filter.CompanyId.HasValue)
        query = query.Where(e => e.CompanyId == filter.CompanyId.Value);
      if (filter.IsInvoiceLocation.HasValue)
        query = query.Where(e => e.IsInvoiceLocation == filter.IsInvoiceLocation.Value);
      if (filter.IsIncomingInvoiceLocation.HasValue)
        query = query.Where(e => e.IsIncomingInvoiceLocation == filter.IsIncomingInvoiceLocation.Value);
      // The breadcrumb value is matched as a substring of Url, not of the OrganizationBreadcrumb
      // column.
      if (filter.OrganizationBreadcrumb != null)
        query = query.Where(e => e.Url.Contains(filter.OrganizationBreadcrumb));
      // An organization counts as deleted when it is hidden or soft-deleted, and a null Hide
      // counts as not hidden. For example, Hide = null with DeletedAt set counts as deleted, and
      // Hide = false with DeletedAt = null counts as not deleted.
      if (filter.IsDeleted.HasValue)
        query = query.Where(e => ((e.Hide ?? false) || e.DeletedAt != null) == filter.IsDeleted);
      // This filter applies only when both bounds are given, and both ends are inclusive. With Min
      // 10 and Max 50, page sizes 10 and 50 both match.
      if (filter.MaxPageSize != null && filter.MinPageSize != null)
        query = query.Where(e => e.DefaultPageSize >= filter.MinPageSize && e.DefaultPageSize <= filter.MaxPageSize);
      if (filter.IsPostedToFinance.HasValue)
        query = query.Where(e => e.IsPostedToFinance == filter.IsPostedToFinance.Value);
      // Url is also a substring match. When both this and the breadcrumb filter are set, a row's
      // Url must contain both values.
      if (filter.Url != null)
        query = query.Where(e => e.Url.Contains(filter.Url));
      if (filter.GroupId != null)
        query = query.Where(e => e.GroupId == filter.GroupId);
      if (filter.HasDeactivationFutureDate.HasValue)
        query = query.Where(e => e.HasDeactivationFutureDate == filter.HasDeactivationFutureDate.Value);
      // This entity flag is nullable, as the ?? false in GetEntityById shows. A NULL column
      // matches neither true nor false here, yet the projection below reports it as false.
      if (filter.HasDeactivationDateTurnoverStock.HasValue)
        query = query.Where(e => e.HasDeactivationDateTurnoverStock == filter.HasDeactivationDateTurnoverStock.Value);
      // ParentOrganizationId is compared with ParentId, so only direct children match and deeper
      // descendants do not.
      if (filter.ParentOrganizationId != null)
        query = query.Where(e => e.ParentId == filter.ParentOrganizationId);
      // Any becomes an existence test. An organization with several user group rows for this
      // GroupId still appears only once.
      if (filter.UserGroupId != null)
        query = query.Where(e => e.UserGroups != null && e.UserGroups.Any(ug => ug.GroupId == filter.UserGroupId));
      if (filter.ZipId != null)
        query = query.Where(e => e.ZipId == filter.ZipId);
      // Country and city are reached through the zip. Whenever either of these filters is set,
      // organizations without a zip are excluded.
      if (filter.CountryId != null)
        query = query.Where(e => e.ZipEntity != null && e.ZipEntity.CountryId == filter.CountryId);
      if (filter.CityId != null)
        query = query.Where(e => e.ZipEntity != null && e.ZipEntity.CityId == filter.CityId);
      if (filter.ResponsibilityGroupId != null)
        query = query.Where(e => e.ResponsibilityGroupId == filter.ResponsibilityGroupId);
      if (filter.ResponsibilityContactId != null)
        query = query.Where(e => e.ResponsibilityContactId == filter.ResponsibilityContactId);
      // An organization with no settings row for this user is excluded, whatever the other
      // settings rows hold.
      if (filter.DefaultUserId != null)
      {
        query = query.Where(e => e.DefaultUserSettings != null && e.DefaultUserSettings.Any(ds => ds.UserId == filter.DefaultUserId));
        // Both conditions must hold on the same settings row: a row for this user carrying exactly
        // this text. The earlier check alone would accept any row for the user.
        if (filter.DefaultUserValue != null)
          query = query.Where(e => e.DefaultUserSettings != null && e.DefaultUserSettings.Any(ds => ds.UserId == filter.DefaultUserId && ds.Text == filter.DefaultUserValue));
      }
      // IsShipLocation is compared with the entity's IsShippingLocation column.
      if (filter.IsBuyLocation.HasValue)
        query = query.Where(e => e.IsBuyLocation == filter.IsBuyLocation.Value);
      if (filter.IsShipLocation.HasValue)
        query = query.Where(e => e.IsShippingLocation == filter.IsShipLocation.Value);
      if (filter.IsIncomingInvoiceMandatory.HasValue)
        query = query.Where(e => e.IsIncomingInvoiceMandatory == filter.IsIncomingInvoiceMandatory.Value);
      // The tenant flags are filtered separately from the organization's own flags. With both
      // IsIncomingInvoiceMandatory and TenantIsIncomingInvoiceMandatory set, a row must satisfy
      // each of them.
      if (filter.TenantIsIncomingInvoiceMandatory.HasValue)
        query = query.Where(e => e.TenantIsIncomingInvoiceMandatory == filter.TenantIsIncomingInvoiceMandatory.Value);
      if (filter.IsOutcomingInvoiceMandatory.HasValue)
        query = query.Where(e => e.IsOutcomingInvoiceMandatory == filter.IsOutcomingInvoiceMandatory.Value);
      if (filter.TenantIsOutcomingInvoiceMandatory.HasValue)
        query = query.Where(e => e.TenantIsOutcomingInvoiceMandatory == filter.TenantIsOutcomingInvoiceMandatory.Value);
      // The nullable filter value is compared directly instead of through .Value. Since HasValue
      // was checked, the result is the same as for the other flags.
      if (filter.IsForwardingOrganzation.HasValue)
        query = query.Where(e => e.IsForwardingOrganzation == filter.IsForwardingOrganzation);
      if (filter.IsCostButtonVisible.HasValue)
        query = query.Where(e => e.IsCostButtonVisible == filter.IsCostButtonVisible.Value);
      if (filter.IsProblemButtonVisible.HasValue)
        query = query.Where(e => e.IsProblemButtonVisible == filter.IsProblemButtonVisible.Value);
      if (filter.IsOrderCancellationByEmailAllowed.HasValue)
        query = query.Where(e => e.IsOrderCancellationByEmailAllowed == filter.IsOrderCancellationByEmailAllowed.Value);
      // Unlike the other string filters, an empty ERP number is skipped. A non-empty one must
      // equal the column exactly; containing it is not enough.
      if (!string.IsNullOrEmpty(filter.ErpNumber))
        query = query.Where(e => e.ErpNumber == filter.ErpNumber);
      // Each account filter compares a filter field with an entity column that has a different
      // name. For example, Leistung1GlaccountId is matched against DefaultLeistung1Glaccount, and
      // UnderlyingPostingGLAccountId against DefaultPostingGlaccount.
      if (filter.DefaultGlaccountIdForPodebitorId != null)
        query = query.Where(e => e.DefaultGLAccountIdForPodebitor == filter.DefaultGlaccountIdForPodebitorId);
      if (filter.UnderlyingPostingGLAccountId != null)
        query = query.Where(e => e.DefaultPostingGlaccount == filter.UnderlyingPostingGLAccountId);
      if (filter.UnderlyingRedPostingGLAccountId != null)
        query = query.Where(e => e.DefaultRedPostingGlaccount == filter.UnderlyingRedPostingGLAccountId);
      if (filter.CustomerPostingAccountId != null)
        query = query.Where(e => e.DefaultCustomerPostingAccountId == filter.CustomerPostingAccountId);
      if (filter.Leistung1GlaccountId != null)
        query = query.Where(e => e.DefaultLeistung1Glaccount == filter.Leistung1GlaccountId);
      if (filter.Leitung1EntireAmountForceGlaccountId != null)
        query = query.Where(e => e.DefaultEntireAmountForceGlaccount == filter.Leitung1EntireAmountForceGlaccountId);
      // A Guid.Empty pattern id is treated the same as no id.
      if ((filter.NumberingPatternId != null && filter.NumberingPatternId != Guid.Empty) || filter.NumberingPatternValue != null)
        query = query.Where(e => e.AttributeValues != null
                                 && e.AttributeValues.Any(av => av.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID
                                                                && av.DictionaryValueId == filter.NumberingPatternId));
      // SuppliersGroupId is compared with SuppliersContactGroupId, while SupplierGroupId below is
      // compared with the SupplierGroupId column. The two filters look at different columns.
      if (filter.SuppliersGroupId != null)
        query = query.Where(e => e.SuppliersContactGroupId == filter.SuppliersGroupId);
      if (filter.SupplierGroupId != null)
        query = query.Where(e => e.SupplierGroupId == filter.SupplierGroupId);
      if (filter.ContactPeopleGroupId != null)
        query = query.Where(e => e.ContactPeopleGroupId == filter.ContactPeopleGroupId);
      // Compares the IntValue of the first contract billing rate group attribute on the relation,
      // cast to int, with the requested group id.
      if (filter.ConctractBillingRateGroupId != null)
        query = query.Where(e => (int)e.OrganizationRelation.AttributeValues.Where(ar => ar.DefinitionId == AttributeConstants.CONTRACT_BILLING_RATE_GROUP_ROW_ATTRIBUTE_ID).FirstOrDefaultDef().IntValue == filter.ConctractBillingRateGroupId);
      if (filter.CustomerGroupId != null)
        query = query.Where(e => e.CustomerGroupId == filter.CustomerGroupId);
      if (filter.FederalWageAgrementGroupId != null)
        query = query.Where(e => e.FederalWageAgreementGroupId == filter.FederalWageAgrementGroupId);
      if (filter.AgreementGroupId != null)
        query = query.Where(e => e.AgreementGroupId == filter.AgreementGroupId);
      if (filter.DefaultRoomTypeId != null)
        query = query.Where(e => e.DefaultRoomTypeId == filter.DefaultRoomTypeId);
      if (filter.DefaultDepartmentGlaccountId != null)
        query = query.Where(e => e.DefaultDepartmentGlaccountId == filter.DefaultDepartmentGlaccountId);
      if (filter.DefaultDivisionGlaccountId != null)
        query = query.Where(e => e.DefaultDivisionGlaccountId == filter.DefaultDivisionGlaccountId);
      // SendInvoiceEmailAlert is compared with the SendInvoiceImportAlert column.
      if (filter.SendInvoiceEmailAlert.HasValue)
        query = query.Where(e => e.SendInvoiceImportAlert == filter.SendInvoiceEmailAlert.Value);
      if (filter.DefaultSupplierPaymentTermId != null)
        query = query.Where(e => e.DefaultSupplierPaymentTermId == filter.DefaultSupplierPaymentTermId);
      if (filter.IsValidForInvoiceLocation != null)
      {
        // Restricts the result to organizations whose Id also appears in the invoice-location
        // subquery. The restriction is built as a join on Id, so the query stays in SQL.
        var invoiceLocationFilter = from x in this.context.Organizations
                                    from defOrg in context.Organizations.Where(o => o.Id == Guid.Parse(RuntimeHelpers.UseIsValidForInvoiceLocationFunction(filter.IsValidForInvoiceLocation.Value, o => FunctionEFQueryExtensions.IsValidForInvoiceLocation(filter.IsValidForInvoiceLocation.Value, x.Id))))
                                    select x;
        // The join keeps an organization once for each matching subquery row. If an Id appeared
        // twice in the subquery, that organization would appear twice in the grid.
        query = from x in query
                from subView in invoiceLocationFilter
                where x.Id == subView.Id
                select x;
      }
      
      // The projection is translated to SQL. The "== true" comparisons turn null flags into false,
      // so the DTO booleans are never null.
      var result = from e in query
                   select new FilterEntity
                   {
                    // Names from related entities are null-guarded. An absent relation gives a
                    // null name, and the organization row itself is still returned.
                    Id = e.Id,
                    Name = e.Name,
                    CidrIp = e.CidrIp,
                    CidrIpv6 = e.CidrIpv6,
                    Addition = e.Addition,
                    Street = e.Street,
                    AdditionCity = e.AdditionCity,
                    CompanyId = e.CompanyId,
                    CompanyName = e.CompanyEntity != null ? e.CompanyEntity.Name : null,
                    Department = e.Department,
                    Descriptions = e.Description,
                    FederalWageAgreementGroupId = e.FederalWageAgreementGroupId,
                    FederalWageAgreementGroupName = e.FederalWageAgreementGroupEntity != null ? e.FederalWageAgreementGroupEntity.Name : null,
                    Fax = e.Fax,
                    GroupId = e.GroupId,
                    GroupName = (e.GroupOrganizationEntity != null ? e.GroupOrganizationEntity.Name : null),
                    HasDeactivationDateTurnoverStock = e.HasDeactivationDateTurnoverStock == true,
                    HasDeactivationFutureDate = e.HasDeactivationFutureDate == true,
                    HeadOrganizationName = (e.ParentEntity != null ? e.ParentEntity.Name : null),
                    InvoiceLocationReceiverEmail = e.InvoiceLocationReceiverEmail,
                    IsDeleted = e.Hide == true || e.DeletedAt != null,
                    IsIncomingInvoiceLocation = e.IsIncomingInvoiceLocation == true,
                    IsIncomingInvoiceMandatory = e.IsIncomingInvoiceMandatory == true,
                    IsInvoiceLocation = e.IsInvoiceLocation == true,
                    IsOrganizationUnit = e.IsOrganizationUnit == true, 
                    IsOutcomingInvoiceMandatory = e.IsOutcomingInvoiceMandatory == true, 
                    IsPostedToFinance = e.IsPostedToFinance == true, 
                    Leistung1GlaccountId = e.DefaultLeistung1Glaccount, 
                    Leitung1EntireAmountForceGlaccountId = e.DefaultEntireAmountForceGlaccount,
                    NumberOfEmployees = e.NumberOfEmployees,
                    OrganizationBreadcrumb = e.OrganizationBreadcrumb,
                    OriginalId = e.OriginalId,
                    ParentId = e.ParentId,
                    PhoneNumber =e.PhoneNumber,
                    SendInvoiceEmailAlert = e.SendInvoiceImportAlert == true,
                    TenantIsIncomingInvoiceMandatory = e.TenantIsIncomingInvoiceMandatory == true,
                    TenantIsOutcomingInvoiceMandatory = e.TenantIsOutcomingInvoiceMandatory == true,
                    UnderlyingPostingGLAccountId = e.DefaultPostingGlaccount,
                    UnderlyingRedPostingGLAccountId = e.DefaultRedPostingGlaccount,
                    Url = e.Url,
                    CustomerPostingAccountId = e.DefaultCustomerPostingAccountId,
                    CustomerPostingAccountName = e.DefaultCustomerPostingAccountEntity != null ? e.DefaultCustomerPostingAccountEntity.Name : null, 
                    DefaultRoomTypeId = e.DefaultRoomTypeId,
                    DefaultRoomTypeName = e.DefaultRoomTypeEntity != null ? e.DefaultRoomTypeEntity.Name : null, 
                    DefaultSupplierPaymentTermId = e.DefaultSupplierPaymentTermId,
                    DefaultSupplierPaymentTermName = e.DefaultSupplierPaymentTermEntity != null ? e.DefaultSupplierPaymentTermEntity.Name : null, 
                    DefaultDateFormatId = e.DefaultDateFormatId,
                    HolidayDefinitionId = e.HolidayDefinitionId,
                    WorkTimeDefinitionId = e.WorkTimeDefinitionId,
                    AdministratorId = e.AdministratorId,
                    DefaultOrgSettingGroupId = e.DefaultOrgSettingGroupId,
                    DefaultShoppingCartTypeId = e.DefaultShoppingCartTypeId,
                    DefaultCultureId = e.DefaultCultureId,
                    CostsPerSquareMeter = e.CostsPerSquareMeter,
                    DefaultDepartmentGlaccountId = e.DefaultDepartmentGlaccountId,
                    DefaultDepartmentGlaccountName = e.DefaultDepartmentGlaccountEntity != null ? e.DefaultDepartmentGlaccountEntity.Name : null, 
                    DefaultDivisionGlaccountId = e.DefaultDivisionGlaccountId,
                    DefaultDivisionGlaccountName = e.DefaultDivisionGlaccountEntity != null ? e.DefaultDivisionGlaccountEntity.Name : null, 
                    DefaultGlaccountIdForPodebitorId = e.DefaultGLAccountIdForPodebitor,
                    DefaultGlaccountForPodebitorName = e.DefaultGLAccountPodebitorEntity != null ? e.DefaultGLAccountPodebitorEntity.Name : null, 
                    ErpNumber = e.ErpNumber,
                    IsBuyLocation = e.IsBuyLocation == true,
                    IsCostButtonVisible = e.IsCostButtonVisible == true,
                    IsForwardingOrganzation = e.IsForwardingOrganzation == true,
                    IsOrderCancellationByEmailAllowed = e.IsOrderCancellationByEmailAllowed == true,
                    IsProblemButtonVisible = e.IsProblemButtonVisible == true,
                    IsShipLocation = e.IsShippingLocation == true, AgreementGroupId = e.AgreementGroupId,
                    AgreementGroupName = e.AgreementGroupEntity != null ? e.AgreementGroupEntity.Name : null, 
                    CustomerGroupId = e.CustomerGroupId,
                    CustomerGroupName = e.CustomerGroupEntity != null ? e.CustomerGroupEntity.Name : null, 
                    ContactPeopleGroupId = e.ContactPeopleGroupId,
                    ContactPeopleGroupName = e.ContactPeopleGroupEntity != null ? e.ContactPeopleGroupEntity.Name : null, 
                    SupplierGroupId = e.SupplierGroupId,
                    SupplierGroupName = e.SupplierGroupEntity != null ? e.SupplierGroupEntity.Name : null, 
                    SuppliersContactGroupId = e.SuppliersContactGroupId,
                    SuppliersContactGroupName = e.SuppliersContactGroupEntity != null ? e.SuppliersContactGroupEntity.Name : null, 
                    Leistung1GlaccountName = e.DefaultLeistung1GlaccountEntity != null ? e.DefaultLeistung1GlaccountEntity.Name : null, 
                    Leitung1EntireAmountForceGlaccountName = e.DefaultEntireAmountForceGlaccountEntity != null ? e.DefaultEntireAmountForceGlaccountEntity.Name : null, 
                    underlyingRedPostingGLAccountName = e.DefaultRedPostingGlaccountEntity != null ? e.DefaultRedPostingGlaccountEntity.Name : null, 
                    UnderlyingPostingGLAccountName = e.DefaultPostingGlaccountEntity != null ? e.DefaultPostingGlaccountEntity.Name : null, 
                    DefaultConditionMargin = e.DefaultConditionMargin,
                    DefaultPageSize = e.DefaultPageSize,
                    PasswordMaximumExpiryDays = e.PasswordMaximumExpiryDays,
                    SearchIndex = e.SearchIndex,
                    ResponsibilityGroupId = e.ResponsibilityGroupId,
                    ResponsibilityGroupName = e.ResponsibilityGroupEntity != null ? e.ResponsibilityGroupEntity.Name : null, 
                    ResponsibilityContactId = e.ResponsibilityContactId,
                    ResponsibilityContactName = e.ResponsibilityContactEntity != null ? e.ResponsibilityContactEntity.Name : null, 
                    ShippingControllerVariantHomeURL = e.ShippingControllerVariantHomeURL,
                    ShoppingControllerVariantHomeURL = e.ShoppingControllerVariantHomeURL,
                    LogoImage = e.LogoImage,
                    Street2 = e.Street2,
                    Street3 = e.Street3,
                    DefaultWarehouseId = e.DefaultWarehouseId,
                    AxaptaWarehouseId = e.AxaptaWarehouseId,
                    ParentWarehouseAxaptaId = e.ParentWarehouseAxaptaId,
                    DefaultCountryId = e.DefaultCountryId,
                    ParentWarehouseId = e.ParentWarehouseId,
                    StockCounterManagerId = e.StockCounterManagerId,
                    FiscalYearStartDate = e.FiscalYearStartDate,
                    Latitude = e.Latitude,
                    Longitude = e.Longitude,
                    ZipId = e.ZipId,
                    CityId = e.ZipEntity != null ? e.ZipEntity.CityId : null, 
                    CityName = e.ZipEntity != null && e.ZipEntity.CityEntity != null ? e.ZipEntity.CityEntity.Name : null, 
                    ContractBillingRateName = e.OrganizationRelationOrganization != null && e.OrganizationRelationOrganization.OrganizationContractBillingRate != null ? e.OrganizationRelationOrganization.OrganizationContractBillingRate.Name : null, 
                    NumberingPatternValue = e.AttributeValues != null
                        && e.AttributeValues.Any(av => av.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID && av.DictionaryValue != null)
                        ? e.AttributeValues.Where(av => av.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID && av.DictionaryValue != null).FirstOrDefault().DictionaryValue.Name
                        : null,
                    NumberingPatternId = e.AttributeValues != null
                        && e.AttributeValues.Any(av => av.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID && av.DictionaryValueId.HasValue)
                        ? e.AttributeValues.Where(av => av.DefinitionId == AttributeConstants.NUMBERING_PATTERN_ATTRIBUTE_ID && av.DictionaryValueId.HasValue).FirstOrDefault().DictionaryValueId
                        : null,
                  };

      // SortOnlyByNames takes precedence over any requested sort property. The Id tie-break keeps
      // page contents stable when names repeat.
      if (filter.SortOnlyByNames)
        result = result.OrderBy(x => x.Name).ThenBy(x => x.Id);
      else if (filter.SortOrder != null && filter.SortOrder.Length > 0 && filter.SortProperty != null)
      {
        // A null expression means the property or direction was not recognised, and the requested
        // sort is then ignored rather than failing.
        var sortExpression = BuildGridSortExpression(filter.SortProperty, filter.SortOrder);
        // This branch orders only by the requested expression and adds no Id tie-break like the
        // name sort does. Rows with equal sort values have no fixed order between them.
        if (sortExpression != null)
          result = result.OrderBy(sortExpression);
      }

      // Paging is applied after sorting, so each page is cut from the ordered result.
      var pagedResult = result.GetPagedResult(filter.PageNumber, filter.PageSize);
      // ToQueryString renders the SQL text without running the query. The catch writes out any
      // rendering failure, so the query below still runs.
      try
      {
        var rawSql = pagedResult.ToQueryString();
        Console.WriteLine($"[ORGREPO-DEBUG] Raw SQL:\n{rawSql}");
      }
      catch (Exception ex)
      {
        Console.WriteLine($"[ORGREPO-DEBUG] Could not get raw SQL: {ex.Message}");
      }
      // The database is queried here. Every step above only composed the query.
      var finalResult = await pagedResult.ToListAsync();
      Console.WriteLine($"[ORGREPO-DEBUG] Results returned: {finalResult.Count}");
      Console.WriteLine("[ORGREPO-DEBUG] END");
      // The paging and sorting metadata in the result are taken from the filter, not from the
      // returned rows.
      return (DataAccessResult<FilterEntity>.Success() with { Data = finalResult, AffectedRows = finalResult.Count })
             .FillSortingInformation(filter)
             .FillPagingInformation(filter);

      // The text must equal av.Text exactly. EF Core turns a null text into an IS NULL test, so a
      // null text matches value rows that have no text.
      public async Task<List<Guid>> GetOrganizationIdsByAttributeValueText(Guid attributeId, string text)
      {
        // This is an inner join over attribute values, so an organization appears once for each
        // matching value row and can be listed more than once. Results are ordered by organization
        // id.
        return await (from o in this.context.Organizations
                             from av in o.OrganizationAttributeValues
                             where av.DefinitionId == attributeId
                             && av.Text == text
                             orderby o.Id
                             select o.Id).AsNoTracking().ToListAsync();
      }

      /// <summary>
      /// Same join as the text lookup, so duplicates are possible when several value rows carry the
      /// same dictionary id.
      /// </summary>
      public async Task<List<Guid>> GetOrganizationIdsByAttributeValueDictionary(Guid attributeId, int dictionaryId)
      {
        // Because dictionaryId is a plain int, value rows whose DictionaryValueId is null never
        // match.
        return await (from o in this.context.Organizations
                             from av in o.OrganizationAttributeValues
                             where av.DefinitionId == attributeId
                             && av.DictionaryValueId == dictionaryId
                             orderby o.Id
                             select o.Id).AsNoTracking().ToListAsync();
      }

      /// <summary>
      /// AffectedRows is always 1, even when no organization matches and Data is null. A null id
      /// matches no row.
      /// </summary>
      public async Task<DataAccessResult<String>> GetPasswordEmailText(Guid? organization)
      {
        // Only PasswordEmailText is read. A missing organization and an organization with a null
        // text both give Data as null, so the result cannot tell the two apart.
        var query = (from x in this.entityRepository where x.Id == organization select x.PasswordEmailText).AsNoTracking().FirstOrDefaultAsync();
        return (DataAccessResult<String>.Success() with { Data = await query, AffectedRows = 1 });       
      }
    }

    /// <summary>
    /// Returns null when the organization is missing, when it has no value for the attribute, or
    /// when DecValue is null. Otherwise it returns the first matching value.
    /// </summary>
    public async Task<double?> CheckIfOrganizationOverridesTax(Guid organizationId, Guid attributeId)
    {
      // Both lookups form one statement: the attribute value is a subquery evaluated per
      // organization row, and the outer FirstOrDefaultAsync takes the single result, so only one
      // database call is made.
      return await this.GetEntityRepository().Where(x => x.Id == organizationId).Select(x => x.OrganizationAttributeValues.Where(a => a.DefinitionId == attributeId).Select(a => a.DecValue).FirstOrDefault()).FirstOrDefaultAsync();
    
    }
    }
    }
