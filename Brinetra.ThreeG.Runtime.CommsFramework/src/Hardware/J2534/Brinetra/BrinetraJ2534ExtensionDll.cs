/*
 * Declares an empty internal class with no fields or methods.
 */
namespace Brinetra.ThreeG.Runtime.CommsFramework.Hardware.J2534.Brinetra
{
    class BrinetraJ2534ExtensionDll
    {
    }
}
