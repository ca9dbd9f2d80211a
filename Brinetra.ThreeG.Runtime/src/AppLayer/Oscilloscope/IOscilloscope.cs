using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.Oscilloscope
{
    /// <summary>
    /// Returns bool success rather than Error, unlike the other models; OpenScope is presumably
    /// needed before reads and CloseScope after.
    /// </summary>
    public interface IOscilloscope
    {
        /// <summary>
        /// Reads the current voltage from scope.
        /// </summary>
        bool ReadCurrentVoltageFromScope();

        /// <summary>
        /// Reads the current resistance from scope.
        /// </summary>
        bool ReadCurrentResistanceFromScope();

        /// <summary>
        /// Opens the scope.
        /// </summary>
        /// <returns>A value indicating whether or not the scope successfully opened</returns>
        bool OpenScope();

        /// <summary>
        /// Closes the scope.
        /// </summary>
        void CloseScope();

        /// <summary>
        /// Gets the driver information
        /// </summary>
        Dictionary<string, string> DriverInformation { get; }
    }
}
