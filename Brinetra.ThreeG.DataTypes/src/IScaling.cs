/*
 * Two scale overloads over raw bytes, a Final flag, and Next by position.
 */
namespace Brinetra.ThreeG.DataTypes
{
    public interface IScaling
    {
        int scale(byte[] rawData, out byte[] outData);

        double scale(byte[] rawData);

        bool Final { get; }

        Scaling Next(int pos);
    }

}
