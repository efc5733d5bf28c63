namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Returns the result of a connection attempt
    /// </summary>
    public class DatabaseInformationConnectionResult
    {
        /// <summary>
        ///     Initializes result
        /// </summary>
        /// <param name="canConnect">Should be true if connection was attempt was ok</param>
        /// <param name="errorMessage">Should be non-null if canConnected is false</param>
        public DatabaseInformationConnectionResult(bool canConnect, string errorMessage)
        {
            // errorMessage should be set whenever canConnect is false.
            CanConnect = canConnect;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        ///     Inidcates if a connection can be established
        /// </summary>
        public bool CanConnect { get; }

        /// <summary>
        ///     Error message if an error occured
        /// </summary>
        public string ErrorMessage { get; }
    }
}
