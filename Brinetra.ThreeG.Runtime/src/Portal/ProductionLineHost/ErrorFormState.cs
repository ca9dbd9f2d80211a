/*
 * Two states of the error form: idle (0) or displayed (1).
 */
namespace Brinetra.ThreeG.Runtime.Portal.ProductionLineHost
{
    public enum ErrorFormState
    {
        idle = 0,
        displayed = 1
    }
}
