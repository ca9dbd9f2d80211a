/*
 * Holds a numeric reading with its display settings and turns it into text, optionally scaled to K
 * or M. It can be built from a number or from text such as "4.7k", which HandleStringValue turns
 * into 4700. IsWithinTolerance checks it against a target using Tolerance. ToString and
 * ToAxisString both format it with a mask of DecimalPlaces optional digits.
 */
using System;

namespace Brinetra.ThreeG.DataTypes.DisplayValue
{
    public class DisplayValueType
    {
        public double RawValue
        {
            get;
            set;
        }

        public bool UseMultipliers
        {
            get;
            set;
        }

        public int DecimalPlaces
        {
            get;
            set;
        }

        public double Tolerance
        {
            get;
            set;
        }

        public DisplayValueType(double rawValue, bool useMultipliers, int decimalPlaces, double tolerance)
        {
            RawValue = rawValue;
            UseMultipliers = useMultipliers;
            DecimalPlaces = decimalPlaces;
            Tolerance = tolerance;
        }

        public DisplayValueType(string stringValue, bool useMultipliers, int decimalPlaces, double tolerance)
        {
            RawValue = HandleStringValue(stringValue);
            UseMultipliers = useMultipliers;
            DecimalPlaces = decimalPlaces;
            Tolerance = tolerance;
        }

        private double HandleStringValue(string value)
        {
            double retVal = 0.0;
            // A 'K' or 'k' anywhere triggers scaling, but only the final character is removed. The
            // suffix must therefore be last: "4.7k" becomes "4.7" and then 4700.
            if (value.IndexOf("K") != -1 || value.IndexOf("k") != -1)
            {
                value = value.Remove(value.Length - 1, 1);
                retVal = Convert.ToDouble(value);
                retVal = retVal * 1000;
                value = retVal.ToString();
            }
            else
            {
                retVal = Convert.ToDouble(value);
            }
            return retVal;
        }

        /// <summary>
        /// Both bounds are inclusive. Example: RawValue 4700, target 4750 and tolerance 50 give
        /// 4700 &gt;= 4700 and 4700 &lt;= 4800, so the result is true.
        /// </summary>
        public bool IsWithinTolerance(double target)
        {
            bool result = false;
            if ((RawValue >= (target - Tolerance)) &&
                (RawValue <= (target + Tolerance)))
            {
                result = true;
            }
            return result;
        }

        public override string ToString()
        {
            string value = "";
            try
            {
                // The thresholds are strictly greater-than, so exactly 1000 prints as "1000" while
                // 4700 with 2 decimal places prints as "4.7 K". Negative values are never scaled.
                if (UseMultipliers)
                {
                    if (RawValue > 1000000)
                    {
                        double tempValue = RawValue / 1000000;
                        value = string.Format("{0:0." + GetDPMask(DecimalPlaces) + "} M", tempValue);
                    }
                    else if (RawValue > 1000)
                    {
                        double tempValue = RawValue / 1000;
                        value = string.Format("{0:0." + GetDPMask(DecimalPlaces) + "} K", tempValue);
                    }
                    else
                    {
                        value = string.Format("{0:0." + GetDPMask(DecimalPlaces) + "}", RawValue);
                    }
                }
                else
                {
                    value = string.Format("{0:0." + GetDPMask(DecimalPlaces) + "}", RawValue);
                }
            }
            catch
            {
                // Any formatting exception yields an empty string instead of propagating.
                value = "";
            }
            return value;
        }

        /// <summary>
        /// Builds one '#' per decimal place, for example "##" for 2. The digits are optional, so
        /// trailing zeros are dropped: 4.70 shows as "4.7". Zero or negative counts give an empty
        /// mask.
        /// </summary>
        private string GetDPMask(int decimalPlaces)
        {
            string mask = "";
            for (int i = 0; i < decimalPlaces; i++)
            {
                mask += "#";
            }
            return mask;
        }

        /// <summary>
        /// Always applies the K/M scaling whatever UseMultipliers is, and unlike ToString it does
        /// not catch formatting exceptions.
        /// </summary>
        public string ToAxisString()
        {
            string value = "";
            if (RawValue > 1000000)
            {
                double tempValue = RawValue / 1000000;
                value = string.Format("{0:0." + GetDPMask(DecimalPlaces) + "} M", tempValue);
            }
            else if (RawValue > 1000)
            {
                double tempValue = RawValue / 1000;
                value = string.Format("{0:0." + GetDPMask(DecimalPlaces) + "} K", tempValue);
            }
            else
            {
                value = string.Format("{0:0." + GetDPMask(DecimalPlaces) + "}", RawValue);
            }

            return value;
        }
    }
}
