/*
 * Two default force choices, PreActuator 0 and PostActuator 1, told apart only by declaration
 * order.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator
{
    public enum DefaultForceValue
    {
        PreActuator,
        PostActuator
    }
}
