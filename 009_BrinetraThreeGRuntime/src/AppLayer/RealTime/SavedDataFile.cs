namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    /// <summary>
    /// Represents the type of file used to log live data sessions.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// The CSV styled crumb file
        /// </summary>
        CSV,
    }

    /// <summary>
    /// Defines the live data item selection behaviour of the application.
    /// </summary>
    public enum LiveItemSelectionType
    {
        /// <summary>
        /// Selecting from items created in the DB.
        /// </summary>
        /// <remarks> Uses the '/LiveDataItems/liveData' element in the XML file</remarks>
        DBCreatedItems,

        /// <summary>
        /// Selecting from items created manually.
        /// </summary>
        /// <remarks> Uses the '/LiveDataItems/customLive' element  in the XML file.</remarks>
        ManuallyCreatedItems
    }

    /// <summary>
    /// Defines the behaviour of the real-time data model.
    /// </summary>
    public enum RealTimeModelState
    {
        /// <summary>
        /// Idle state.
        /// </summary>
        Idle,

        /// <summary>
        /// Real-time data session idling state.
        /// </summary>
        RtdIdle,

        /// <summary>
        /// Real-time data session initiating state.
        /// </summary>
        RtdPending,

        /// <summary>
        /// Real-time data session busy state.
        /// </summary>
        RtdRunning,

        /// <summary>
        /// Replay idling state.
        /// </summary>
        ReplayIdle,

        /// <summary>
        /// Replay busy state.
        /// </summary>
        ReplayRunning
    }

    /// <summary>
    /// Speeds for the replay mode.
    /// </summary>
    public enum ReplaySpeed
    {
        /// <summary>
        /// The normal replay speed (350 ms).
        /// </summary>
        NORMAL = 350,

        /// <summary>
        /// The fast forward #1 speed (150 ms).
        /// </summary>
        FF1 = 150,

        /// <summary>
        /// The fast forward #2 speed (80 ms).
        /// </summary>
        FF2 = 80,

        /// <summary>
        /// The fast forward #3 speed (40 ms).
        /// </summary>
        FF3 = 40
    }       
}
