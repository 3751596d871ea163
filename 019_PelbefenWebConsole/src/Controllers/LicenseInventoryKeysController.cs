/*
 * Serves the partial views and JSON replies for license inventory key dialogs. The Create and Edit
 * POST actions only check ModelState and return the posted model inside a (true, model) tuple,
 * without calling any API client. The GET Edit builds its model from a string dictionary.
 * GetEditableLicenseKeyReadonlyView is the only action that loads a key from the API.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventoryKey;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.AssetManagement.Licenses;
using Pelbefen.Web.Console.Services;

namespace Pelbefen.Web.Console.Controllers
{
	public class LicenseInventoryKeysController(ApiContext apiContext, NotificationService notificationService, IMapper mapper) : BaseHorizonController(apiContext, notificationService, mapper)
	{
		public IActionResult Create()
		{
			var model = new LicenseInventoryKeyVM();
			return PartialView(model);
		}

		[HttpPost]
		public async Task<ActionResult> Create(LicenseInventoryKeyVM model)
		{
			if (!ModelState.IsValid)
				return await JsonNotSucceedCreatePartial(model);
			
			// The model is not saved here. The caller gets it back as the second item of the
			// tuple, with true as the first item.
			return Json(new Tuple<bool, LicenseInventoryKeyVM>(true, model));
		}

		public async Task<ActionResult> GetEditableLicenseKeyReadonlyView(Guid licenseKeyId)
		{
			var licenseKeyDto = await apiContext.LicenseInventoryKeyClient.GetAsync(licenseKeyId);
			var model = new LicenseInventoryKeyVM(licenseKeyDto);
			// Readonly is set after the DTO constructor runs, so it overrides whatever value that
			// constructor gives it.
			model.Readonly = true;
			return PartialView(@"~/Views/Partial/LicenseInventories/EditableLicenseKeyView.cshtml", model);
		}

		public IActionResult Edit(Guid? id, Dictionary<string, string> model)
		{
			// The dictionary indexer throws KeyNotFoundException when a key is missing. Every key
			// read in this method must therefore be present in the request, even if its value is
			// empty.
			var val_activationDate = model["activationDate"];
			var val_userBirthDate = model["userBirthDate"];
			var val_accountProvider = model["accountProvider"];

			// An empty activation date, birth date or account provider becomes null instead of
			// being parsed. Convert.ToDateTime parses with the current culture. The account
			// provider is parsed as Int16 and then widened, so "3" gives 3, but text outside
			// -32768 to 32767 throws OverflowException.
			var editedModel = new LicenseInventoryKeyVM
			{
				Id = id,
				Key = model["key"],
				Description = model["description"],
				CardKey = model["cardKey"],
				ActivationDate = string.IsNullOrEmpty(val_activationDate) ? null : Convert.ToDateTime(val_activationDate),
				CompanyName = model["companyName"],

				AccountProvider = string.IsNullOrEmpty(val_accountProvider) ? null : (int)Convert.ToInt16(val_accountProvider),
				UserPassword = model["userPassword"],
				UserEmail = model["userEmail"],
				UserFirstName = model["userFirstName"],
				UserLastName = model["userLastName"],
				UserName = model["userName"],
				UserBirthDate = string.IsNullOrEmpty(val_userBirthDate) ? null : Convert.ToDateTime(val_userBirthDate),
				UserPhone = model["userPhone"],
			};

			return PartialView(editedModel);
		}

		[HttpPost]
		public async Task<ActionResult> Edit(LicenseInventoryKeyVM model)
		{
			if (!ModelState.IsValid)
				return await JsonNotSucceedEditPartial(model);

			return Json(new Tuple<bool, LicenseInventoryKeyVM>(true, model));
		}
	}
}
