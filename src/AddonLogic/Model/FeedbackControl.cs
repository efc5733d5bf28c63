namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Represents the data structure for the feedback data control table
    /// </summary>
    [B1Table("@BOY_SBO_FEEDBACK")]
    public class FeedbackControl : IB1Object
    {
        /// <summary>
        ///     Initializes the control structure for the feedback system
        /// </summary>
        /// <param name="code">Code used for the instance of control structure, usually the installation number</param>
        /// <param name="name">Name used for the instance of control structure, usually the installation number</param>
        /// <param name="useFeedbackSystem">Should the addon use the feedback system to troubleshoot</param>
        public FeedbackControl(string code, string name, bool useFeedbackSystem)
        {
            // Code and Name are usually the installation number, per the constructor docs.
            UseFeedbackSystem = useFeedbackSystem;
            Code = code;
            Name = name;
        }

        /// <summary>
        /// Parameterless constructor for the table mapper.
        /// </summary>
        public FeedbackControl()
        {
        }

        /// <summary>
        ///     Represents if the feedback system is on or off
        /// </summary>
        [B1Field("U_BOY_USE_FEEDBACK")]
        public bool UseFeedbackSystem { get; set; }

        /// <summary>
        ///     Code
        /// </summary>
        [B1Field("Code")]
        public string Code { get; private set; }

        /// <summary>
        ///     Name
        /// </summary>
        [B1Field("Name")]
        public string Name { get; private set; }
    }
}
