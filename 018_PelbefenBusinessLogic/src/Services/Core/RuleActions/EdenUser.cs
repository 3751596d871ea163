namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    /// <summary>
    /// Employee read from an Eden API users view: employee number, names, login, UPN and release
    /// date. TargetDn is not read from the API; it is set from the view the user came from.
    /// </summary>
    public class EdenUser
    {
        public string NrPrac { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
        public string Login { get; set; }
        public string Upn { get; set; }
        public DateTime? DataZwolnienia { get; set; }
        public string TargetDn { get; set; }
    }
}
