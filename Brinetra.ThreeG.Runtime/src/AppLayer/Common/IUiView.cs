namespace Brinetra.ThreeG.Runtime.AppLayer.Common
{
    /// <summary>
    /// interface for properties common to a UI view
    /// </summary>
    public interface IUiView
    {
        /// <summary>
        /// the database id of the application
        /// </summary>
        int ApplicationId { get; set; }

        /// <summary>
        /// the database id of the language
        /// </summary>
        int LanguageId { get; set; }

        /// <summary>
        /// the status of the UI view
        /// </summary>
        string Status { get; }
    }
}
