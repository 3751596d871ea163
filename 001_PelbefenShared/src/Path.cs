namespace Pelbefen.Shared
{
    /// <summary>
    /// This class shares its name with System.IO.Path, so the framework type has to be written
    /// fully qualified.
    /// </summary>
    public static class Path
    {
        /// <summary>
        /// Builds CommonApplicationData/Pelbefen/projectName. The folder is not created here, and
        /// projectName must be a valid path segment.
        /// </summary>
        public static string ProjectDataDirectory(string projectName) => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Pelbefen", projectName);

        /// <summary>
        /// Location of webhost.json inside the project data folder.
        /// </summary>
        public static string WebHostOptionsPath(string projectName) => System.IO.Path.Combine(ProjectDataDirectory(projectName), "webhost.json");
    }
}
