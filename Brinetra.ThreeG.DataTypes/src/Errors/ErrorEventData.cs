namespace Brinetra.ThreeG.DataTypes.Errors
{
    /// <summary>
    /// The error being reported and the answer the handler that shows it gives back.
    /// </summary>
    public class ErrorEventData
    {
        public ErrorEventData(Error error)
        {
            ErrorContainer = error;
        }

        public Error ErrorContainer { get; set; }
        public ErrorHandlingReturnStatus ErrorReturnStatus { get; set; }
    }
}
