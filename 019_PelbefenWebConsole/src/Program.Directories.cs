namespace Pelbefen.Web.Console
{
    public partial class Program
    {
        /// <summary>
        /// The console's data folder (ticket cache, encrypted settings): Pelbefen\Web.Console under
        /// the machine's common application data.
        /// </summary>
        public static string ProjectDataDirectory => Pelbefen.Shared.Path.ProjectDataDirectory("Web.Console");

        /// <summary>
        /// Fonts shipped with the program (the captcha draws with Switzer-Regular.ttf).
        /// </summary>
        public static string FontDirectory => System.IO.Path.Combine(AppContext.BaseDirectory, "Fonts");
    }
}
