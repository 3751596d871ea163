/*
 * Maps a publication status to the actions allowed on a contract in that state. Each call builds a
 * new list, so callers can change it without affecting later calls. History appears for every
 * status, and Edit for every status except Removed.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Core.CRUContract
{
    public static class CRUContractPermissions
    {
        public static List<CRUContractAction> GetActions(CRUContractPelbefenStatus status)
        {
            // For example, SubmittedForPublication allows History, Edit, Publish, Return and
            // ForcePublish. Removed allows only History. Any status not listed here, such as an
            // added enum value, falls back to History and Edit.
            return status switch {
                CRUContractPelbefenStatus.Draft => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.Transfer,
                },

                CRUContractPelbefenStatus.SubmittedForPublication => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.Publish,
                    CRUContractAction.Return,
                    CRUContractAction.ForcePublish,
                },

                CRUContractPelbefenStatus.Published => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.UpdateContract,
                },

                CRUContractPelbefenStatus.PublishedAndChanged => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.Publish,
                    CRUContractAction.Withdraw,
                },

                CRUContractPelbefenStatus.TransferredForUpdate => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.UpdateContract,
                },

                CRUContractPelbefenStatus.Removed => new List<CRUContractAction> {
                    CRUContractAction.History,
                },

                _ => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                }
            };
        }
    }
}
