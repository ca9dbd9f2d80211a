/*
 * Declares an empty class whose only member is a parameterless constructor that does nothing.
 */
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.IXXAT
{
    public class IXXATISO15765NetworkLayer
    {

        public IXXATISO15765NetworkLayer()
        {
                
        }
    }
}
