/*
 * Turns the Kendo filter tree of a DataQuery into a readable, localized sentence. Translate walks
 * the top-level descriptors, and ProcessFilter recurses through composite groups and hands each
 * leaf to TranslateSingle, which builds a "field operator value" clause. Field names are localized
 * from the public static fields of HorizonFilter and two of its nested types, or from an
 * attribute-label lookup. Operators are localized by ordered text substitution, and GUID values
 * are resolved to display names through repositories on the shared DAOContext. The context and the
 * localizer are set once in the constructor and used by every step.
 */
namespace Pelbefen.BusinessLogic.Helpers
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using Kendo.Mvc;
	using Pelbefen.DataAccess.Core.Context;
	using Microsoft.Extensions.Localization;
	using Pelbefen.Utilities.DataQueries;
	using Pelbefen.Utilities.Kendos;
	using Pelbefen.Shared.DataFilters;
	using System.Reflection;
	using System;

	public class HorizonFilterTranslator
	{
		/// <summary>
		/// Data source for attribute labels and GUID-to-name lookups; its UserLanguage is passed to
		/// the lookups whose names depend on language.
		/// </summary>
		private DAOContext context;
		/// <summary>
		/// May be null; every use is null-conditional, and most uses fall back to built-in English
		/// text or the raw key.
		/// </summary>
		private IStringLocalizer Localizer;

		public HorizonFilterTranslator( DAOContext context, IStringLocalizer localizer )
		{
			this.context = context;
			this.Localizer = localizer;
		}

		/// <summary>
		/// Returns an empty string when the query, its request or its filter list is null.
		/// Otherwise each top-level descriptor is translated in order and the results are joined
		/// with ", ".
		/// </summary>
		public async Task<string> Translate( DataQuery dataQuery )
		{
			var descriptors = dataQuery?.DataSourceRequest?.Filters;
			var translation = new List<string>();

			if ( descriptors is null )
			{
				return string.Empty;
			}

			foreach ( var filter in descriptors )
			{
				translation.Add( await ProcessFilter( filter ) );
			}

			return string.Join( ", ", translation );
		}

		/// <summary>
		/// Returns an empty string for a null or empty member. Otherwise it returns the member name
		/// with every known field value replaced by its localized text.
		/// </summary>
		private async Task<string> TranslateFields( string filters )
		{
			if ( string.IsNullOrEmpty( filters ) )
			{
				return string.Empty;
			}

			if ( filters.StartsWith( "HorizonFilter.Attributes." ) )
			{
				// Example: "HorizonFilter.Attributes.Color.Code" loses its prefix to give
				// "Color.Code", splits into ["Color", "Code"], and only "Color" is looked up as
				// the label.
				var attributeFilterValue = filters.Replace( "HorizonFilter.Attributes.", string.Empty );
				var attributeArray = attributeFilterValue.Split( '.', StringSplitOptions.RemoveEmptyEntries );
				var attributeName = attributeArray.FirstOrDefault();
				string translatedAttributeName = await this.context.AttributeDefinitionDAORepository.GetAttributeLabelTranslatedByName( attributeName );

				return translatedAttributeName;
			}

			// AjustFilters contains no await, so each call runs to completion before the next
			// starts. The three types are therefore processed in the listed order, each rewriting
			// the captured filters string.
			await Task.WhenAll( new[]
			{
				AjustFilters( typeof( HorizonFilter ) ),
				AjustFilters( typeof( HorizonFilter.Issue ) ),
				AjustFilters( typeof( HorizonFilter.Asset ) )
			} );

			async Task AjustFilters( Type type )
			{
				// Each public static field value is used as a search string.
				var fields = type.GetFields( BindingFlags.Public | BindingFlags.Static );

				foreach ( var field in fields )
				{
					if ( field.GetValue( null )?.ToString() is string fieldValue )
					{
						var localized = Localizer?.GetString( fieldValue );
						// The prefix-stripped fallback is used only when Localizer itself is null;
						// a localizer that is present supplies the text even for keys it does not
						// know.
						var translatedField = localized != null ? localized.ToString() : fieldValue.Replace( "HorizonFilter.", string.Empty );
						// Plain substring replacement means a field value that is part of a longer
						// member name is also replaced inside it, so results depend on which
						// fields contain which.
						filters = filters.Replace( fieldValue, translatedField );
					}
				}
			}

			return filters;
		}

		/// <summary>
		/// Rewrites a Kendo operator name by a chain of substring replacements, so order matters.
		/// "gte" and "lte" come before "gt" and "lt"; otherwise "gte" would become "greater than"
		/// followed by a stray "e". Each English fallback applies only when Localizer is null.
		/// </summary>
		private string TranslateFilterOperators( string filters )
		{
			filters = filters?.Replace( "isnull", Localizer?.GetString( "isnull" ) ?? "is null" );
			filters = filters?.Replace( "isnotnull", Localizer?.GetString( "isnotnull" ) ?? "is not null" );
			// Matched exactly rather than replaced, because "eq" also occurs inside "neq", which
			// the next line handles.
			filters = filters == "eq" ? ( Localizer?.GetString( "eq" ) ?? "equals" ) : filters;
			filters = filters?.Replace( "neq", Localizer?.GetString( "neq" ) ?? "not equal" );
			filters = filters?.Replace( "gte", Localizer?.GetString( "gte" ) ?? "greater than or equal" );
			filters = filters?.Replace( "gt", Localizer?.GetString( "gt" ) ?? "greater than" );
			filters = filters?.Replace( "lte", Localizer?.GetString( "lte" ) ?? "less than or equal" );
			filters = filters?.Replace( "lt", Localizer?.GetString( "lt" ) ?? "less than" );
			filters = filters?.Replace( "contains", Localizer?.GetString( "contains" ) ?? "contains" );
			filters = filters?.Replace( "doesnotcontain", Localizer?.GetString( "doesnotcontain" ) ?? "does not contain" );
			filters = filters?.Replace( "yesterday", Localizer?.GetString( "yesterday" ) ?? "yesterday" );
			filters = filters?.Replace( "today", Localizer?.GetString( "today" ) ?? "today" );
			filters = filters?.Replace( "tomorrow", Localizer?.GetString( "tomorrow" ) ?? "tomorrow" );
			filters = filters?.Replace( "last7", Localizer?.GetString( "last7" ) ?? "last 7 days" );
			filters = filters?.Replace( "last14", Localizer?.GetString( "last14" ) ?? "last 14 days" );
			filters = filters?.Replace( "last30", Localizer?.GetString( "last30" ) ?? "last 30 days" );
			filters = filters?.Replace( "next3", Localizer?.GetString( "next3" ) ?? "next 3 days" );
			filters = filters?.Replace( "next7", Localizer?.GetString( "next7" ) ?? "next 7 days" );
			filters = filters?.Replace( "next14", Localizer?.GetString( "next14" ) ?? "next 14 days" );
			filters = filters?.Replace( "next30", Localizer?.GetString( "next30" ) ?? "next 30 days" );
			filters = filters?.Replace( "currentYear", Localizer?.GetString( "currentYear" ) ?? "current year" );
			filters = filters?.Replace( "lastYear", Localizer?.GetString( "lastYear" ) ?? "last year" );
			filters = filters?.Replace( "currentQuarter", Localizer?.GetString( "currentQuarter" ) ?? "current quarter" );
			filters = filters?.Replace( "previousQuarterStartDate", Localizer?.GetString( "previousQuarterStartDate" ) ?? "previous quarter start date" );
			filters = filters?.Replace( "previousQuarterEndDate", Localizer?.GetString( "previousQuarterEndDate" ) ?? "previous quarter end date" );
			filters = filters?.Replace( "currentMonth", Localizer?.GetString( "currentMonth" ) ?? "current month" );
			filters = filters?.Replace( "previousMonthStartDate", Localizer?.GetString( "previousMonthStartDate" ) ?? "previous month start date" );
			filters = filters?.Replace( "previousMonthEndDate", Localizer?.GetString( "previousMonthEndDate" ) ?? "previous month end date" );
			filters = filters?.Replace( "currentWeek", Localizer?.GetString( "currentWeek" ) ?? "current week" );
			filters = filters?.Replace( "previousWeekStartDate", Localizer?.GetString( "previousWeekStartDate" ) ?? "previous week start date" );
			filters = filters?.Replace( "previousWeekEndDate", Localizer?.GetString( "previousWeekEndDate" ) ?? "previous week end date" );

			return filters;
		}

		/// <summary>
		/// A single FilterDescriptor becomes one clause. A composite recurses into its children,
		/// drops children that produce empty text, and joins the rest with the localized "or" or
		/// "and" inside parentheses, e.g. "(Status equals Open and Priority equals High)". Any
		/// other descriptor type yields an empty string.
		/// </summary>
		private async Task<string> ProcessFilter( IFilterDescriptor descriptor )
		{
			switch ( descriptor )
			{
				case FilterDescriptor single:
					return await TranslateSingle( single );

				case CompositeFilterDescriptor cfd:
					{
						var parts = new List<string>();

						foreach ( var child in cfd.FilterDescriptors )
						{
							var subClause = await ProcessFilter( child );

							if ( !string.IsNullOrEmpty( subClause ) )
							{
								parts.Add( subClause );
							}
						}

						string logic = cfd.LogicalOperator == FilterCompositionLogicalOperator.Or
							? Localizer?.GetString( "or" )
							: Localizer?.GetString( "and" );

						return "(" + string.Join( $" {logic} ", parts ) + ")";
					}

				default: return string.Empty;
			}
		}

		/// <summary>
		/// The operator is mapped to its Kendo name first, because both the operator translation
		/// and the IsCustom check work on that name.
		/// </summary>
		private async Task<string> TranslateSingle( FilterDescriptor filter )
		{
			var kendoOperator = KendoFilterFactory.MapPelbefenToKendoOperator( filter.Operator );
			var fieldSql = await this.TranslateFields( filter.Member );
			var op = this.TranslateFilterOperators( kendoOperator );
			var filterValue = filter.Value;
			var value = filterValue?.ToString();

			// Operators accepted by IsCustom are shown as "field: operator" with no value at all.
			if ( PelbefenFilterOperators.IsCustom( kendoOperator ) )
			{
				return $"{fieldSql}: {op}";
			}

			// Operators such as "is null" carry no value, so only the field and operator are shown.
			if ( value is null )
			{
				return $"{fieldSql} {op}";
			}

			var processedValues = new List<string>();

			// A comma-separated value such as "id1,id2" is split, and each piece is resolved on
			// its own. A value without a comma is passed as the original object, so the list and
			// bool branches of ProcessFilterValue can still match it.
			if ( value.Contains( ',' ) )
			{
				foreach ( var val in value.Split( ',' ) )
				{
					processedValues.Add( await ProcessFilterValue( filter.Member, val ) );
				}
			}
			else
			{
				processedValues.Add( await ProcessFilterValue( filter.Member, filterValue ) );
			}

			return $"{fieldSql} {op} {string.Join( ", ", processedValues )}";
		}

		/// <summary>
		/// Converts one filter value to display text. The value must be non-null, since ToString is
		/// called on it unconditionally; TranslateSingle guarantees this. Values that match no rule
		/// come back as their plain string form.
		/// </summary>
		private async Task<string> ProcessFilterValue( string filterMember, object filterValue )
		{
			var valueString = filterValue.ToString();

			// A Guid from the list branch reaches this check again through its own ToString, so
			// each element of a list is resolved like a single value.
			if ( Guid.TryParse( valueString, out Guid guidValue ) )
			{
				switch ( filterMember )
				{
					case "HorizonFilter.PersonId":
					case "HorizonFilter.AuthorId":
					case "HorizonFilter.ReporterId":
					case "HorizonFilter.ServiceRecipientId":
					case "HorizonFilter.AssigneePersons":
					case "HorizonFilter.Observers":
					case "HorizonFilter.JiraTransferredById":
						return await context.PersonDAORepository.GetPersonFullName( guidValue );
					case "HorizonFilter.IssueWorkLogTypes":
						return await context.WorkLogTypeRepository.GetFullPathNameTranslated( guidValue );
					// Lookups that take context.UserLanguage return names in the current user's
					// language.
					case "HorizonFilter.IssueTypeId":
						return await context.IssueRepository.GetIssueTypeName( guidValue, context.UserLanguage );
					case "HorizonFilter.IssueCategoryId":
						return await context.IssueCategoryRepository.GetCategoryFullPathName( guidValue );
					case "HorizonFilter.IssueUrgencyId":
						return await context.IssueRepository.GetIssueUrgencyName( guidValue, context.UserLanguage );
					case "HorizonFilter.IssueImpactId":
						return await context.IssueRepository.GetIssueImpactName( guidValue, context.UserLanguage );
					case "HorizonFilter.IssueStatusId":
						return await context.IssueRepository.GetIssueStatusName( guidValue, context.UserLanguage );
					case "HorizonFilter.IssuePriorityId":
						return await context.IssueRepository.GetIssuePriorityName( guidValue, context.UserLanguage );
					case "HorizonFilter.ReporterOrganizationId":
						return await context.OrganizationsRepository.GetOrganizationName( guidValue );
					case "HorizonFilter.CostCenters":
						return await context.CostCenterRepository.GetCostCenterName( guidValue );
					case "HorizonFilter.AssigneeGroupId":
					case "HorizonFilter.ObserverGroupId":
					case "HorizonFilter.AssigneeGroupIdInHistory":
						return await context.UserGroupRepository.GetUserGroupName( guidValue );
					case "HorizonFilter.CommunicationChannelId":
						return await context.CommunicationChanelRepository.GetCommunicationChannelName( guidValue, context.UserLanguage );
					case "HorizonFilter.Tags":
						return await context.Tag.GetTagTitle( guidValue );
					case "HorizonFilter.ConfigurationItems":
						return await context.ConfigurationItemRepository.GetConfigurationItemName( guidValue );
					case "HorizonFilter.JiraIssueStatusId":
						return await context.JiraIssueStatusRepository.GetJiraStatusName( guidValue, context.UserLanguage );
					case "HorizonFilter.JiraIssuePriorityId":
						return await context.JiraIssuePriorityRepository.GetJiraPriorityName( guidValue, context.UserLanguage );
					// Attribute members resolve through dictionary values and fall back to the raw
					// GUID text. Any other unmatched member breaks out and returns the raw string
					// at the end.
					default:
						if ( filterMember.StartsWith( "HorizonFilter.Attributes." ) )
						{
							return await context.DictionaryValueRepository.GetFullPathValue( guidValue ) ?? valueString;
						}
						break;
				}
			}
			else if ( filterValue is IEnumerable<Guid> guidList )
			{
				var stringValues = new List<string>();

				foreach ( var guid in guidList )
				{
					stringValues.Add( await ProcessFilterValue( filterMember, guid ) );
				}

				return string.Join( ", ", stringValues );
			}
			else if ( filterValue is bool boolValue )
			{
				// bool.ToString yields "True" or "False", and that text is the localization key.
				var localizedBool = Localizer?.GetString( boolValue.ToString() );
				return localizedBool != null ? localizedBool : $"{boolValue}";
			}

			return valueString;
		}
	}
}
