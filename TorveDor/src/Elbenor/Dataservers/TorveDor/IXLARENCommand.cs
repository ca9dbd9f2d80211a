/*
 * Base for commands that answer with text. Execute checks for a parameter error, then for missing
 * parameters, and reports the first one it finds and stops. Otherwise it writes one line to the
 * dataserver client, made of CommandString, a colon and a space, then GetResponse's text, and
 * fires the complete event. Subclasses must override GetResponse, because the base version throws.
 */
using System.Collections.Generic;
using System.Text;
using Elbenor.Dataservers.DataserverFramework;
using TorveDor.Data;

namespace Elbenor.Dataservers.TorveDor
{
    public abstract class IXLARENCommand : Command
    {
        public virtual void SetWorkOrderManager(IWorkOrderManager workOrderManager)
        {
            this._workOrderManager = workOrderManager;
        }

        /// <summary>
        /// No bytes are sent; the reply goes out as a text line in Execute instead.
        /// </summary>
        public override List<byte> GetTransmitBuffer()
        {
            return new List<byte>();
        }

        public override void Execute()
        {
            if (ParameterError)
            {
                ReportParameterError();
                return;
            }

            if (MissingParameters)
            {
                ReportMissingParameters();
                return;
            }

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(CommandString);
            stringBuilder.Append(": ");
            stringBuilder.Append(GetResponse());
            _dataserverClient.WriteLine(stringBuilder.ToString());
            FireCompleteEvent();
        }

        public virtual string GetResponse()
        {
            throw new System.NotSupportedException("There is not generic GetResponse for IXLARENCommand");
        }

        public override byte DeviceID => 0;
        public override byte CommandByte => 0;
        public override double TimeoutPeriod => 500;

        /// <summary>
        /// This initializer reads IXLARENPool.Instance when each command object is built, before
        /// any constructor body runs. SetWorkOrderManager can replace the manager afterwards.
        /// </summary>
        protected IWorkOrderManager _workOrderManager = global::TorveDor.IXLARENPool.Instance.WorkOrderManager;
    }
}
