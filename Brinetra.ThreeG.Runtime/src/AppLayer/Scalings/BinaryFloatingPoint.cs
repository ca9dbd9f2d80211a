using System;
using Brinetra.ThreeG.DataTypes;
namespace Brinetra.ThreeG.Runtime.AppLayer.Scalings
{
    public class BinaryFloatingPoint : Scaling
    {        
        /// <summary>
        /// Mask index i selects mantissa bit 22 - i, which carries weight 2^-(i+1); index 0 is the
        /// bit worth one half.
        /// </summary>
        private UInt32[] _maskStore = new UInt32[] { 0x400000, 0x200000, 0x100000, 0x80000, 0x40000, 0x20000, 0x10000, 0x8000, 0x4000, 0x2000, 0x1000, 0x800, 0x400, 0x200, 0x100, 0x80, 0x40, 0x20, 0x10, 0x8, 0x4, 0x2, 0x1 };

        public BinaryFloatingPoint(LiveDataItem liveItem)
            : base(liveItem)
        {

        }
        /// <summary>
        /// Convert the data into bytes from the raw data in a floating point binary process
        ///   An example being for the opel CDTi flows pecified below :
        //B4: SS ENEE EEEE EMMM MMMM MMMM MMMM MMMM
        //FLOAT=(2^(E−127))×(1+(0.M22×2−1)+(0.M21×2−2)+…+(0.M3×2−20)+(0.M2×2−21)+(0.M1×2−22))×(-1)^S
        //o The S bit defines if the number is positive or negative (1=negative, 0=positive)
        //o The mantissa is represented by 23 bits (M1....M22), the first (MSB) being always set to 1 which
        //implies that the mantissa definition is hidden and is not transmitted, this is the reason for which the ‘1+’ is added to the
        //first bit in the FORMULA line, with a normalized presentation.
        //o The E bits represent the exponent in decimal, the range is from -127 to 128, the value zero has a
        //special representation where the exponent and mantissa bits are cleared.
        //Specific cases are for ± infinity (exponent and mantissa fields are all set to 1) and ‘NOT A NUMBER’
        //(exponent set to 0xFF and mantissa set to 1.0).
        /// </summary>
        /// <param name="rawData"></param>
        /// <returns></returns>
        public override double scale(byte[] rawData)
        {
            double mantissa;
            double result;

            // The packed value is read as sign in bit 31, an 8-bit exponent in bits 30-23 and a
            // 23-bit mantissa in bits 22-0.
            uint dataPacked = (uint)loadData(rawData);

            bool positive = false;
            uint tempval;
            uint tempManVal;
            int exponent_I;

            Byte i;
            sbyte sign = 0;

            // A set top bit means a negative number; this flag carries that case and gives sign -1
            // below.
            if (dataPacked > 0x7FFFFFFF)
            {
                positive = true;
            }
            tempval = (dataPacked & 0x7F800000) >> 23;
            tempManVal = dataPacked & 0x7FFFFF;
            // The exponent is stored with a bias of 127, so a stored 128 gives 2^1 and a stored
            // 127 gives 2^0.
            exponent_I = (int)(tempval - 127);

            if (positive)
            {
                sign = -1;
            }
            else
            {
                sign = 1;
            }

            mantissa = 0;
            for (i = 0; i < 23; i++)
            {
                if ((tempManVal & _maskStore[i]) == _maskStore[i])
                {
                    mantissa += (float)Math.Pow(2, -1 * (i + 1));
                }
            }
            // Example: 0x40400000 has exponent field 128 and only mantissa bit 22 set, so 2^1 x (1
            // + 0.5) = 3.0. The float cast rounds the result to single precision.
            result = (float)(Math.Pow(2, exponent_I) * (1 + mantissa) * sign);

            return result;
        }
        /// <summary>
        /// Used to convert data into other datatypes. Only handles bytearray for rawdata at the momMent.
        /// </summary>
        /// <param name="rawData"></param>
        /// <param name="outData"></param>
        /// <returns></returns>
        public override int scale(byte[] rawData, out byte[] outData)
        {
            double tempData = scale(rawData);
            // A double always gives 8 bytes, in the machine's byte order.
            outData = BitConverter.GetBytes(tempData);
            return 0;
        }
    }
}
