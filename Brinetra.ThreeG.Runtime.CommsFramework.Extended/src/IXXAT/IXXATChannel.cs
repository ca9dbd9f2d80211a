/*
 * Binds a Channel to an IXXAT device: connection, start, stop and close are delegated to the
 * Device held by the base class, passing this channel where the device needs to know which one.
 * Open runs the setup steps in a fixed order. Receive, TesterPresent, Reset, InitChannel and
 * ReceiveMultiple return a fatal NotImplemented Error value instead of throwing, and the receive
 * methods set their out results to null.
 */
using System;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.IXXAT
{
    public class IXXATChannel : Channel
    {
        public IXXATChannel(Device device, Protocol protocol, Configuration configuration)
            : base(device, protocol, configuration)
        {
        }

        public override Error Receive(out Message response)
        {
            response = null;
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "IXATT Receive", String.Empty);
        }

        public override Error StartComms(Message request, out Message response)
        {
            response = null;
            // The device gets this channel as well as the request, so any per-channel state it
            // keeps stays tied to this instance.
            return _device.StartComms(this, request, out response);
        }

        public override Error TesterPresent()
        {
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "IXATT TesterPresent", String.Empty);
        }

        public override Error StopComms(Message request, out Message response)
        {
            return _device.StopComms(this, request, out response);
        }

        public override Error Open()
        {
            // Each step runs only if all earlier ones returned null: the device opens, the channel
            // configures itself, the protocol's filters go to the device, and the device connects.
            // Filters are added before Connect. The first non-null Error is returned and the later
            // steps are skipped.
            Error error = Device.Open();

            if (error == null)
            {
                error = Configure();
            }
            if (error == null)
            {
                error = _device.AddFilters(this, _protocol.GetFilters());
            }
            if (error == null)
            {
                error = Device.Connect(this);
            }


            return error;
        }

        public override Error Close()
        {
            return Device.Close();
        }

        public override Error Reset()
        {
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "IXATT Reset", String.Empty);
        }

        public override Error InitChannel()
        {
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "IXATT InitChannel", String.Empty);
        }

        public override Error ReceiveMultiple(out Message[] responses, int pNumMsgs)
        {
            responses = null;
            return new Error(new NotImplementedException(), ErrorLevel.Fatal, Brinetra.ThreeG.DataTypes.Errors.ErrorNumberType.NotImplemented, "IXATT ReceiveMultiple", String.Empty);
        }
    }
}
