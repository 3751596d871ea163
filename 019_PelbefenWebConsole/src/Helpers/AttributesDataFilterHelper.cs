/*
 * Pulls CI type ids out of a JSON data-filter string holding a logic word and a filters array. For
 * each filter whose field is HorizonFilter.CITypeId, its value is read as an array of objects and
 * the Id of each one is collected. Outer JSON that fails to parse yields an empty list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace Pelbefen.Web.Console.Helpers;

public static class AttributesDataFilterHelper
{
	private class DataFilter
	{
		public string logic;
		public FilterItem[] filters;
	}

	private class FilterItem
	{
		public string field;
		public object value;
		public string _operator;
	}

	public class FilterItemValue
	{
		public Guid Id;
	}

	public static List<Guid> GetCITypeIdsFromDataFilter(string f)
	{
		List<Guid> citypeIds = new List<Guid>();

		// The JSON key "operator" is renamed to match the _operator field, because operator is a
		// C# keyword.
		f = f.Replace("operator", "_operator");

		DataFilter filter = null;
		try { filter = JsonConvert.DeserializeObject<DataFilter>(f); }
		catch { }

		if (filter != null)
		{
			foreach (FilterItem item in filter.filters)
			{
				if (item.field == "HorizonFilter.CITypeId")
				{
					// The value arrives as an untyped object, so it is turned back into JSON text
					// and parsed a second time as the array of objects with Id.
					FilterItemValue[] itemValues = JsonConvert.DeserializeObject<FilterItemValue[]>(item.value?.ToString() ?? "");
					foreach (var itemValue in itemValues)
					{
						citypeIds.Add(itemValue.Id);
					}
				}
			}
		}

		return citypeIds;
	}
}
