/*
 * Sets up a repository instance without injected context or mapper, and hands the base repository
 * this class's own builders for filter predicates and sort expressions on grid columns.
 */
using System.Linq.Expressions;
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.Reports.ReportData;
using System;
using System.Data.SqlTypes;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueWorkLogDAORepository

	: CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>

{



	/// <summary>
	/// Constructor of repository
	/// Do not call this constructor from your code. This is for DI purposes only.
	/// </summary>
	public IssueWorkLogDAORepository() : base()

	{

		// GetFilterPredicate handles the person name, the two translated names, CreatedAt and
		// WorkDate, and returns null for other members or for dates that don't parse.
		SetDtoFilterPredicateProvider(GetFilterPredicate);

		// GetSortExpression covers only the person name and the two translated names, and returns
		// null for any other member.
		SetDtoSortExpressionProvider(GetSortExpression);

	}
}
