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
                    CRUContractAction.ViewHistory,
                    CRUContractAction.Edit,
                    CRUContractAction.DeleteDraft,
                },

                CRUContractPelbefenStatus.PendingApproval => new List<CRUContractAction> {
                    CRUContractAction.ViewHistory,
                    CRUContractAction.Edit,
                    CRUContractAction.Approve,
                    CRUContractAction.Reject,
                    CRUContractAction.ShowPdf,
                },

                CRUContractPelbefenStatus.Active => new List<CRUContractAction> {
                    CRUContractAction.ViewHistory,
                    CRUContractAction.Edit,
                    CRUContractAction.DeleteDraft,
                },

                CRUContractPelbefenStatus.Rejected => new List<CRUContractAction> {
                    CRUContractAction.ViewHistory,
                    CRUContractAction.Edit,
                    CRUContractAction.Approve,
                    CRUContractAction.Cancel,
                },

                CRUContractPelbefenStatus.Expired => new List<CRUContractAction> {
                    CRUContractAction.ViewHistory,
                    CRUContractAction.Edit,
                    CRUContractAction.CreateAnnex,
                },

                CRUContractPelbefenStatus.Void => new List<CRUContractAction> {
                    CRUContractAction.ViewHistory,
                },

                _ => new List<CRUContractAction> {
                    CRUContractAction.ViewHistory,
                    CRUContractAction.Edit,
                }
            };
        }
    }
}
