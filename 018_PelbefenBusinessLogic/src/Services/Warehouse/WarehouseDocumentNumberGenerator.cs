/*
 * Builds the next number for a warehouse document by filling a mask that depends on the document
 * type. The mask's placeholders are replaced by the warehouse code, counters that are incremented
 * and today's date. Generate loads the warehouse, the mask and six counter configurations from the
 * shared context. GenerateNextNumber fills the mask and flags each counter it used. Generate then
 * stages an add or an edit for each flagged counter. Nothing is persisted until Commit is called
 * on the same context, so callers must call Generate and then Commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.Warehouse
{
	public class WarehouseDocumentNumberGenerator
	{
		/// <summary>
		/// Pairs a counter's configuration key with its stored row (Config), a fallback row that
		/// starts at the given value (Default) and the placeholder text (Code). IsNew is set when
		/// the fallback row had to stand in because nothing was stored.
		/// </summary>
		public class Number
		{
			public Configuration Config { get; set; }
			public Configuration Default { get; set; }
			public string Code { get; set; }
			public bool IsNew { get; set; }

			/// <summary>
			/// Only Default is built here, with a fresh Id. Config and Code come from object
			/// initializers at the call site.
			/// </summary>
			public Number(Guid dralaDexId, string key, int value = 0)
			{
				Default = new Configuration
				{
					Id = Guid.NewGuid(),
					DralaDexId = dralaDexId,
					Key = key,
					Value = value.ToString()
				};
			}
		}

		private readonly DAOContext context;

		public WarehouseDocumentNumberGenerator(DAOContext context)
		{
			this.context = context;
		}

		public async Task<string> Generate(WarehouseDocument document)
		{
			var warehouseResult = await context.WarehouseRepository.GetAsync(document.WarehouseId);
			var warehouse = warehouseResult.Data.FirstOrDefault();

			string mask = await GetMask(document.Type);

			var lastNumberResult = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentAutoNumber);
			Configuration lastNumber = lastNumberResult.Data.FirstOrDefault();

			var lastNumberGRNResult = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentGRNAutoNumber);
			Configuration lastNumberGRN = lastNumberGRNResult.Data.FirstOrDefault();

			var lastNumberIGRNResult = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentIGRNAutoNumber);
			Configuration lastNumberIGRN = lastNumberIGRNResult.Data.FirstOrDefault();

			var lastNumberIGINResult = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentIGINAutoNumber);
			Configuration lastNumberIGIN = lastNumberIGINResult.Data.FirstOrDefault();

			var lastNumberITResult = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentITAutoNumber);
			Configuration lastNumberIT = lastNumberITResult.Data.FirstOrDefault();

			var lastNumberSTResult = await context.Configuration.GetByKey(ConfigurationKey.LastWarehouseDocumentSTAutoNumber);
			Configuration lastNumberST = lastNumberSTResult.Data.FirstOrDefault();

			// The bool records whether the counter's placeholder was used and its value changed.
			// It starts false for all six counters.
			IDictionary<Number, bool> numbers = new Dictionary<Number, bool>
			{
				{ new Number(context.DralaDexId, ConfigurationKey.LastWarehouseDocumentAutoNumber, 0){Config = lastNumber, Code = "%Auto%"}, false },
				{ new Number( context.DralaDexId, ConfigurationKey.LastWarehouseDocumentGRNAutoNumber, 0){Config = lastNumberGRN, Code = "%AutoGRN%"}, false },
				{ new Number( context.DralaDexId, ConfigurationKey.LastWarehouseDocumentIGRNAutoNumber, 0){Config = lastNumberIGRN, Code = "%AutoIGRN%"}, false },
				{ new Number( context.DralaDexId, ConfigurationKey.LastWarehouseDocumentIGINAutoNumber, 0){Config = lastNumberIGIN, Code = "%AutoIGIN%"}, false },
				{ new Number( context.DralaDexId, ConfigurationKey.LastWarehouseDocumentITAutoNumber, 0){Config = lastNumberIT, Code = "%AutoIT%"}, false },
				{ new Number( context.DralaDexId, ConfigurationKey.LastWarehouseDocumentSTAutoNumber, 0){Config = lastNumberST, Code = "%AutoST%"}, false }
			};

			// GenerateNextNumber mutates the Number objects in place, replacing missing Config
			// rows with Default. It also flips the dictionary values to true for counters it
			// incremented.
			string result = GenerateNextNumber(ref numbers, ref warehouse, mask);
			foreach (var entry in numbers)
			{
				// Counters whose placeholder was absent from the mask are left untouched in
				// storage.
				if (entry.Value)
				{
					// A counter with no stored row gets its Default row inserted, which then
					// starts the sequence. Existing rows are updated with the incremented value.
					if (entry.Key.IsNew)
					{
						await context.Configuration.AddAsync(entry.Key.Config);
					}
					else
					{
						await context.Configuration.EditAsync(entry.Key.Config);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Persists the counter rows staged by Generate. Without this call the numbers handed out
		/// are not saved, and the same number would be issued again.
		/// </summary>
		public async Task Commit()
		{
			await context.CommitAsync();
		}

		private string GenerateNextNumber(
			ref IDictionary<Number, bool> numbers,
			ref Domain.Entities.Warehouses.Warehouse warehouse,
			string mask)
		{
			 var result = mask;
			// The warehouse code is filled in first and falls back to "W" when the code is null.
			result = result.Replace("%WarehouseCode%", warehouse.Code ?? "W", StringComparison.OrdinalIgnoreCase);

			foreach (var entry in numbers)
			{
				Number n = entry.Key;
				// A missing counter is treated as stored value "0", so its first number becomes 1.
				if (n.Config == null)
				{
					n.IsNew = true;
					n.Config = n.Default;
				}

				// Detection is case-sensitive, while the replacement below ignores case. Only a
				// placeholder spelled exactly like Code advances a counter.
				if (result.Contains(n.Code))
				{
					// For example, a stored "41" becomes 42. Mask "PZ/%AutoGRN%/%WarehouseCode%"
					// with warehouse code "A1" yields "PZ/42/A1", and the row's Value becomes
					// "42". A non-numeric stored value makes int.Parse throw.
					int nv = int.Parse(n.Config.Value) + 1;
					result = result.Replace(n.Code, nv.ToString(), StringComparison.OrdinalIgnoreCase);
					n.Config.Value = nv.ToString();
					numbers[entry.Key] = true;
				}
			}

			// Date parts use local time without zero padding, so 5 March gives "3" for %mm% and
			// "5" for %dd%.
			result = result.Replace("%yyyy%", DateTime.Now.Year.ToString(), StringComparison.OrdinalIgnoreCase);
			result = result.Replace("%mm%", DateTime.Now.Month.ToString(), StringComparison.OrdinalIgnoreCase);
			result = result.Replace("%dd%", DateTime.Now.Day.ToString(), StringComparison.OrdinalIgnoreCase);

			return result;
		}

		/// <summary>
		/// Chooses the configuration key and built-in default mask for the document type. Any type
		/// not listed throws NotImplementedException before storage is queried.
		/// </summary>
		private async Task<string> GetMask(WarehouseDocumentType type)
		{
			string defaultMask = "";
			string key = "";
			switch (type)
			{
				case WarehouseDocumentType.GRN:
					key = ConfigurationKey.WarehouseDocumentGRNMask;
					defaultMask = "PZ/%AutoGRN%/%WarehouseCode%";
					break;
				case WarehouseDocumentType.IGRN:
					key = ConfigurationKey.WarehouseDocumentIGRNMask;
					defaultMask = "PW/%AutoIGRN%/%WarehouseCode%";
					break;
				case WarehouseDocumentType.IGIN:
					key = ConfigurationKey.WarehouseDocumentIGINMask;
					defaultMask = "RW/%AutoIGIN%/%WarehouseCode%";
					break;
				case WarehouseDocumentType.IT:
					key = ConfigurationKey.WarehouseDocumentITMask;
					defaultMask = "Mm/%AutoIT%/%WarehouseCode%";
					break;
				case WarehouseDocumentType.ST:
					key = ConfigurationKey.WarehouseDocumentSTMask;
					defaultMask = "REM/%AutoST%/%WarehouseCode%";
					break;
			}
			if (key == "")
			{
				throw new NotImplementedException();
			}
			var configuration = await context.Configuration.GetByKey(key);
			var maskConfig = configuration.Data.FirstOrDefault();
			// A stored mask is used whenever it exists with a non-null value. Otherwise the
			// built-in default for the type applies.
			return maskConfig != null && maskConfig.Value != null ? maskConfig.Value : defaultMask;
		}
	}
}
