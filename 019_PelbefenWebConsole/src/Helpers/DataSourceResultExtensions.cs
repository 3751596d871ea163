/*
 * Translates, in place, the items of a Kendo data source result when they implement ITranslatable,
 * awaiting each item one after another, and returns the same result instance. Other data passes
 * through unchanged.
 */
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Helpers
{
	public static class DataSourceResultExtensions
	{
		public static async Task<DataSourceResult> Translate(this DataSourceResult dataSource, TranslationService translationService)
		{
			if (dataSource.Data is IEnumerable<ITranslatable> translatableData)
			{
				foreach (var item in translatableData)
					await item.Translate(translationService);
			}
			return dataSource;
		}
	}
}
