using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Core.CRUContract
{
    public static class CRUContractPermissions
    {
        /// <summary>
        /// Returns a new list on every call, so callers may change it. Every status includes
        /// ViewHistory; Void allows nothing else.
        /// </summary>
        public static List<CRUContractAction> GetActions(CRUContractPelbefenStatus status)
        {
            return status switch {
                CRUContractPelbefenStatus.Draft => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.DeleteDraft,
                },

                CRUContractPelbefenStatus.SubmittedForPublication => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.Publish,
                    CRUContractAction.Return,
                    CRUContractAction.ShowPdf,
                },

                CRUContractPelbefenStatus.Published => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.DeleteDraft,
                },

                CRUContractPelbefenStatus.Rejected => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.Publish,
                    CRUContractAction.Withdraw,
                },

                CRUContractPelbefenStatus.Expired => new List<CRUContractAction> {
                    CRUContractAction.History,
                    CRUContractAction.Edit,
                    CRUContractAction.CreateAnnex,
                },

                CRUContractPelbefenStatus.Void => new List<CRUContractAction> {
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
