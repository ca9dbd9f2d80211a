namespace Brinetra.ThreeG.Runtime.AppLayer.EcuIdentification
{
    /// <summary>
    /// ECU ident model state.
    /// </summary>
    public enum EcuIdentModelState
    {
        /// <summary>
        /// Initial state before any ident read has started.
        /// </summary>
        Idle,
        /// <summary>
        /// State while an ident read is in progress.
        /// </summary>
        ReadingEcuIdent
    }

    /// <summary>
    /// Defines the ECU identification model.
    /// </summary>
    public interface IEcuIdentificationModel
    {
        /// <summary>
        /// Occurs when ECU ident data is read.
        /// </summary>
        event EcuIdentificationModel.EcuIdentReadEventHandler ecuIdentReadEvent;
    }
}
