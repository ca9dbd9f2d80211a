/*
 * Turns one space-separated charger reply into a timestamped snapshot of voltage, charge current,
 * temperature, desired current, PWM, charger state and a poor-contact flag. Set does all the
 * parsing and scaling at once, and the properties, their formatted string twins and ToString only
 * read the stored fields. ChargerStateDescription and the Is... methods interpret the state code.
 */
namespace BatteryMonitor
{
    using System;
    using System.Linq;
    using System.Text;

    class ChargeState
    {
        /// <summary>
        /// Charger state codes used by the Is... tests; codes 1 and 4, which
        /// ChargerStateDescription names, have no constant here and count as neither charging nor
        /// off charge.
        /// </summary>
        private const int OFF_CHARGE = 0;
        private const int CHARGE_SLOW = 2;
        private const int CHARGE_FAST = 3;
        private const int CHARGE_TOPUP = 5;
        private const int CHARGE_TRICKLE = 6;

        double batteryVoltage;
        double chargeCurrent;
        double batteryTemperature;
        double desiredCurrent;
        int  pwmSetting;
        int chargerState;
        bool poorContact;
        DateTime timeStamp;
        /// <summary>
        /// Becomes true the first time Set runs and stays true whether or not any field parsed; the
        /// parameterless constructor leaves it false.
        /// </summary>
        bool valid = false;

        public ChargeState(string cmdResponse)
        {
            Set(cmdResponse);
        }

        public ChargeState() { }
        /// <summary>
        /// Expects at least six space-separated tokens in the order voltage, current, temperature,
        /// desired current, PWM, state; fewer throws IndexOutOfRangeException and a null string
        /// throws, while doubled spaces yield empty tokens that shift the positions. A token that
        /// fails to parse leaves its field at 0, unscaled.
        /// </summary>
        public void Set(string cmdResponse)
        {
            timeStamp = DateTime.Now;
            // Reset on every call so that a flag from an earlier reading on the same instance does
            // not survive.
            poorContact = false;
            string[] r = cmdResponse.Split(' ');
            if (int.TryParse(r[5], out chargerState))
            {
                // Bit 7 of the state marks poor contact: for example 131 becomes state 3 with
                // poorContact true.
                if (chargerState >= 128)
                {
                    chargerState = chargerState - 128;
                    poorContact = true;
                }
            }
            // Raw 500 gives 500 * 0.02 + 16.9 = 26.9 V.
            if (double.TryParse(r[0], out batteryVoltage))
            {
                // Convert to volts

                batteryVoltage = (batteryVoltage * 0.02) + 16.9;

            }
            // Raw 1000 gives 2.2 A; desiredCurrent below uses the same scale.
            if (double.TryParse(r[1], out chargeCurrent))
            {
                // Convert to amps.
                chargeCurrent = chargeCurrent * 0.0022;


            }
            // Raw 400 gives 400 * 0.0586 + 1 = 24.44 °C.
            if (double.TryParse(r[2], out batteryTemperature))
            {
                // Convert battery temperature to degrees C
                batteryTemperature = (batteryTemperature * 0.0586) + 1;

            }
            if (double.TryParse(r[3], out desiredCurrent))
            {
                // convert desired current to amps
                desiredCurrent = desiredCurrent * 0.0022;


            }
            // The PWM value is kept as the raw integer, with no scaling.
            int.TryParse(r[4], out pwmSetting);
            valid = true;
        }
        public bool IsValid() { return valid; }

        /// <summary>
        /// Emits one comma-separated line with timestamp, voltage, current, temperature, desired
        /// current, PWM, state and poor contact, in the same formats as the string properties and
        /// the current culture.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(timeStamp.ToString());
            sb.Append(",");
            sb.Append(batteryVoltage.ToString("F1"));
            sb.Append(",");
            sb.Append(chargeCurrent.ToString("F3"));
            sb.Append(",");
            sb.Append(batteryTemperature.ToString("F1"));
            sb.Append(",");
            sb.Append(desiredCurrent.ToString("F3"));
            sb.Append(",");
            sb.Append(pwmSetting.ToString());
            sb.Append(",");
            sb.Append(chargerState.ToString());
            sb.Append(",");
            sb.Append(poorContact.ToString());
            return sb.ToString();
        }
        public DateTime TimeStamp
        {
            get { return timeStamp; }
        }

        public string  TimeStampString
        {
            get { return TimeStamp.ToString(); }
        }

        public double BatteryVoltage
        {
            get { return batteryVoltage; }
        }

        public string BatteryVoltageString
        {
            get { return BatteryVoltage.ToString("F1"); }
        }
        public double ChargeCurrent
        {

            get { return chargeCurrent; }
        }

        public string ChargeCurrentString
        {

            get { return ChargeCurrent.ToString("F3"); }
        }
        public double BatteryTemperature
        {

            get { return batteryTemperature; }
        }

        public string BatteryTemperatureString
        {

            get { return BatteryTemperature.ToString("F1"); }
        }

        public double DesiredCurrent
        {

            get { return desiredCurrent; }
        }

        public string DesiredCurrentString
        {

            get { return DesiredCurrent.ToString("F3"); }
        }
        public int PwmSetting
        {
            get { return pwmSetting; }
        }

        public string PwmSettingString
        {
            get { return PwmSetting.ToString(); }
        }

        public int ChargerState
        {

            get { return chargerState; }
        }

        public string ChargerStateString
        {

            get { return ChargerState.ToString(); }
        }

        /// <summary>
        /// Looks up a localized label by key through the ResourceManager with the current UI
        /// culture; any state outside 0 to 6 gets the Unknown label.
        /// </summary>
        public string ChargerStateDescription()
        {
            string strRet = "";
            switch (this.ChargerState)
            {
                case 0:
                    strRet = Properties.Resources.ResourceManager.GetString("OffCharge");
                    break;
                case 1:
                    strRet = Properties.Resources.ResourceManager.GetString("StartingCharger");
                    break;
                case 2:
                    strRet = Properties.Resources.ResourceManager.GetString("SlowCharge");
                    break;
                case 3:
                    strRet = Properties.Resources.ResourceManager.GetString("FastCharge");
                    break;
                case 4:
                    strRet = Properties.Resources.ResourceManager.GetString("TerminatingFastCharge");
                    break;
                case 5:
                    strRet = Properties.Resources.ResourceManager.GetString("TopUpCharge");
                    break;
                case 6:
                    strRet = Properties.Resources.ResourceManager.GetString("TrickleCharge");
                    break;
                default:
                    strRet = Properties.Resources.ResourceManager.GetString("Unknown");
                    break;
            }

            return strRet;

        }
        public bool PoorContact
        {
            get { return poorContact; }
        }

        public string PoorContactString
        {
            get { return PoorContact.ToString(); }
        }
        /// <summary>
        /// True only for states 2, 3, 5 and 6; starting (1) and terminating fast charge (4) return
        /// false.
        /// </summary>
        public bool IsCharging()
        {
            return this.ChargerState== CHARGE_SLOW ||
                this.ChargerState == CHARGE_FAST ||
                this.ChargerState == CHARGE_TOPUP ||
                this.ChargerState == CHARGE_TRICKLE;
        }

        public bool IsOffCharge()
        {
            return this.ChargerState == OFF_CHARGE;
        }
        public bool IsTrickleCharge()
        {
            return this.ChargerState == CHARGE_TRICKLE;
        }
    }
}
