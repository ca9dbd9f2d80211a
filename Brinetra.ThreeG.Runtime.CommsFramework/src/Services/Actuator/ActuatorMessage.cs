using System;
using System.Collections.Generic;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Conversion;

using AbstractUtilities = Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator
{
	/// <summary>
	/// Represents an actuator message together with the strategy that drives its send state.
	/// </summary>
	/// <remark>
	/// A message will ALWAYS have a valid message with a pay load associated with it... there is no concept
	/// of an empty message as this would not cause a communications action!!! therefore in the constructor
	/// we immediately create a strategy and add the item to it so that we will always have a valid message available
	/// </remark>
	public class ActuatorMessage
	{
		/// <summary>
		/// Holds every item sharing this message's request. Index 0 is the first item, given to the
		/// constructor, and CanAdd compares new items against it.
		/// </summary>
		private readonly List<ActuatorItem> _actuatorItems;
		private readonly Message _request;
		/// <summary>
		/// Grows to the largest PayloadLength of any added item and never shrinks. When its length
		/// is zero, analogue values are written straight into the request data instead.
		/// </summary>
		private byte[] _actuatorPayload;
		private Transaction _lastTransaction;

		/// <summary>
		/// Determines whether this <see cref="ActuatorMessage"/> is complete.
		/// </summary>
		/// <value>
		/// <c>true</c> if complete; otherwise, <c>false</c>.
		/// </value>
		public bool Complete
		{
			get
			{
				return Strategy.Complete;
			}
		}

		/// <summary>
		/// Gets the current message.
		/// </summary>
		/// <value>
		/// The current message.
		/// </value>
		public Message CurrentMessage
		{
			get
			{
				return Strategy.CurrentMessage;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance should send.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance should send; otherwise, <c>false</c>.
		/// </value>
		public bool ShouldSend
		{
			get
			{
				return Strategy.ShouldSend;
			}
		}

		/// <summary>
		/// Resets the specified send now.
		/// </summary>
		/// <param name="sendNow">if set to <c>true</c> [send now].</param>
		public void Reset(bool sendNow)
		{
			Strategy.Reset(sendNow);
		}

		/// <summary>
		/// Steps this instance.
		/// </summary>
		public void Step()
		{
			Strategy.Step();
		}

		private bool _requiresPreDefaultForceValue;

		/// <summary>
		/// When False normal processing takes place, when True we need to send this message before we apply the first actuator items as a default force value
		/// </summary>
		public bool RequiresPreDefaultForceValue
		{
			get { return _requiresPreDefaultForceValue; }
			set { _requiresPreDefaultForceValue = value; }
		}

		private bool _requiresPostDefaultForceValue;

		/// <summary>
		/// When False normal processing takes place, when True we need to send this message after we apply the first actuator items as a default force value
		/// </summary>
		public bool RequiresPostDefaultForceValue
		{
			get { return _requiresPostDefaultForceValue; }
			set { _requiresPostDefaultForceValue = value; }
		}

		/// <summary>
		/// Gets or sets the error container.
		/// </summary>
		/// <value>
		/// The error container.
		/// </value>
		public Error ErrorContainer { get; set; }

		/// <summary>
		/// Gets or sets the currentFull request.
		/// </summary>
		/// <value>
		/// The currentFull request.
		/// </value>
		public Message CurrentFullRequest { get; set; }

		/// <summary>
		/// Gets or sets the current actuator group messages.
		/// </summary>
		/// <value>
		/// The currentActuatorGroupMessages.
		/// </value>
		public List<KeyValuePair<int, ActuatorGroupMessage>> ActuatorGroupMessages { get; set; }

		/// <summary>
		/// Gets or sets the actuator items.
		/// </summary>
		/// <value>
		/// The actuator items.
		/// </value>
		public List<ActuatorItem> ActuatorItems
		{
			get
			{
				return _actuatorItems;
			}
		}

		/// <summary>
		/// Gets or sets the strategy.
		/// </summary>
		/// <value>
		/// The strategy.
		/// </value>
		public IActuatorStrategy Strategy { get; set; }

		/// <summary>
		/// Gets or sets the last transaction.
		/// </summary>
		/// <value>
		/// The last transaction.
		/// </value>
		public Transaction LastTransaction
		{
			get
			{
				return _lastTransaction;
			}
			set
			{
				_lastTransaction = value;
				if (_lastTransaction != null)
				{
					// A null transaction keeps the previous ErrorContainer rather than clearing
					// it.
					ErrorContainer = _lastTransaction.Error;
				}
			}
		}

		/// <summary>
		/// Gets the last response.
		/// </summary>
		/// <value>
		/// The last response.
		/// </value>
		public Message LastResponse
		{
			get
			{
				if (_lastTransaction == null)
				{
					// Null until a transaction has been assigned.
					return null;
				}

				return _lastTransaction.ResponsePayload;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActuatorMessage"/> class.
		/// </summary>
		/// <param name="actuatorItem">The actuator item.</param>
		public ActuatorMessage(ActuatorItem actuatorItem)
		{
            // The list starts with the constructor's item, so ActuatorItems[0] always exists for
            // CanAdd.
            _actuatorItems = new List<ActuatorItem> { actuatorItem };
            ActuatorGroupMessages = new List<KeyValuePair<int, ActuatorGroupMessage>>();
			_request = actuatorItem.Request;

			// The buffer must exist before SetToDefault runs, because ApplyAnalogueValue reads its
			// length.
			CreatePayloadBuffer(actuatorItem);
			if (actuatorItem.StrategyClass != null)
			{
				// A configured strategy class must produce an IActuatorStrategy, or this cast
				// throws.
				Strategy = (IActuatorStrategy)actuatorItem.StrategyClass.Create();
			}
			else
			{
				Strategy = new ActuatorDefaultStrategy();
			}

			// The context is set before Add so the strategy can reach this message while taking
			// the item.
			Strategy.Context = this;
			Strategy.Add(actuatorItem);

			// Applies the pre-actuator default at once, so a new message already carries its
			// default force value.
			SetToDefault(actuatorItem, DefaultForceValue.PreActuator);

		}

		/// <summary>
		/// Determines whether this instance can add the specified actuator.
		/// </summary>
		/// <param name="actuator">The actuator.</param>
		/// <returns>
		/// 	<c>true</c> if this instance can add the specified actuator; otherwise, <c>false</c>.
		/// </returns>
		/// <remark>
		/// In a direct communications with the EMS, one request message can retrieve/send actuator 
		/// items (These are added at Run-Time)
		/// In order to be compatible to fit in one message request, the following must apply
		///  1: request parent must be the same
		///  2: It cannot be digital as each requeust has to be unique in order for the message to return 
		/// the correct imediate response
		/// </remark>
		public bool CanAdd(ActuatorItem actuator)
		{ 
			// Digital items each send their own group messages, so they are never combined with
			// another item.
			if (ActuatorItems[0].IsDigital || actuator.IsDigital)
			{
				// bail miserably!!!!
				return false;
			}

			// is the actuator item request the same as the messagesid has
			if (ActuatorItems[0].Request != actuator.Request)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Adds the specified actuator item.
		/// </summary>
		/// <param name="actuatorItem">The actuator item.</param>
		/// <exception cref="System.InvalidOperationException">Attempting to add incompatible ActuatorItem</exception>
		public void Add(ActuatorItem actuatorItem)
		{
			// Checked before any state changes, so a rejected item leaves the item list, strategy
			// and buffer untouched.
			if (!CanAdd(actuatorItem))
			{
				throw new InvalidOperationException("Attempting to add incompatible ActuatorItem");
			}

			ActuatorItems.Add(actuatorItem);
			Strategy.Add(actuatorItem);

			// Grows the buffer if the new item needs more bytes. Existing bytes are copied
			// forward, so earlier items' values survive.
			CreatePayloadBuffer(actuatorItem);
			SetToDefault(actuatorItem, DefaultForceValue.PreActuator);

		}

		/// <summary>
		/// Sets to default.
		/// </summary>
		/// <param name="actuatorItem">The actuator item.</param>
		/// <param name="defaultForceValue">The default force value.</param>
		/// <returns>True if set, else False</returns>
		private bool SetToDefault(ActuatorItem actuatorItem, DefaultForceValue defaultForceValue)
		{
			if (actuatorItem.IsDigital)
			{
                List<ActuatorDataMapping> data = null;

				switch (defaultForceValue)
				{
					case DefaultForceValue.PreActuator:
						{
						    // -1 marks "no default". Only the flag for the requested stage is
						    // updated; the other keeps its earlier value.
						    RequiresPreDefaultForceValue = (actuatorItem.PreDefaultForceValue != -1);
							break;
						}
					case DefaultForceValue.PostActuator:
						{
                            RequiresPostDefaultForceValue = (actuatorItem.PostDefaultForceValue != -1);
							break;
						}
				}

				// Either flag being set is enough to look up a key, even if it was set at the
				// other stage. The key still comes from the requested stage.
				if (RequiresPreDefaultForceValue || RequiresPostDefaultForceValue)
				{
					var key = defaultForceValue == DefaultForceValue.PreActuator
					          	? actuatorItem.PreDefaultForceValue
					          	: actuatorItem.PostDefaultForceValue;

					if (actuatorItem.ActuatorDigitalMappingGroups.ContainsKey(key))
					{
						data = actuatorItem.ActuatorDigitalMappingGroups[key];
					}
					else
					{
						// A missing key is recorded on the item rather than thrown. data stays
						// null and the method returns false.
						actuatorItem.ErrorContainer = new Error(null, ErrorLevel.Detected, ErrorNumberType.ValueRange, string.Format("Key value {0}: not present in ActuatorDigitalMappingGroups", key), string.Empty);
					}
				}

				if (data != null)
				{
                    var force = new ActuatorForceData(actuatorItem, data);

					ApplyGroupValues(force);

                    return true;
				}
			}
			else
			{
				// Analogue defaults are applied when present but always return false, so
				// UpdateToDefault never requests a send because of them.
				if (actuatorItem.DefaultForceValue != -1)
				{
					var data = new ActuatorForceData(actuatorItem, (double)actuatorItem.DefaultForceValue);
					ApplyAnalogueValue(data);
				}
			}

            return false;
		}

		/// <summary>
		/// Creates the length of the payload buffer.
		/// </summary>
		/// <param name="actuatorItem">The actuator item.</param>
		private void CreatePayloadBuffer(ActuatorItem actuatorItem)
		{
			var bufferLength = CalculatePayloadBufferLength(actuatorItem);
			// Only reallocates when the buffer must grow. For example, lengths 4 then 2 leave a
			// 4-byte buffer.
			if (_actuatorPayload == null || _actuatorPayload.Length < bufferLength)
			{
				var temp = _actuatorPayload;
				_actuatorPayload = new byte[bufferLength];

				if (temp != null)
				{
					temp.CopyTo(_actuatorPayload, 0);
				}
			}
		}

		/// <summary>
		/// Calculates the length of the payload buffer.
		/// </summary>
		/// <param name="actuatorItem">The actuator item.</param>
		/// <returns></returns>
		private int CalculatePayloadBufferLength(ActuatorItem actuatorItem)
		{
			return actuatorItem.PayloadLength;
		}

		/// <summary>
		/// Joins the request and data.
		/// </summary>
		private void JoinRequestAndData()
		{
			// The full request is the request bytes followed by the payload. For example, a 2-byte
			// request and a 3-byte payload give a 5-byte message.
			var byteArray = new byte[_actuatorPayload.Length + _request.Data.Length];

			// Copy the two to a new array in order to produce a new datagram
			Array.Copy(_request.Data, 0, byteArray, 0, _request.Data.Length);

			if (_actuatorPayload.Length != 0)
			{
				Array.Copy(_actuatorPayload, 0, byteArray, _request.Data.Length, _actuatorPayload.Length);
			}

			CurrentFullRequest = new Message(byteArray);
		}

		/// <summary>
		/// Updates the value.
		/// </summary>
		/// <param name="data">The data.</param>
		public void UpdateValue(ActuatorForceData data)
		{
			// Resets the strategy to send before the new values are applied.
			Strategy.Reset(true);
			ApplyGroupValues(data);
		}

		/// <summary>
		/// Updates to default.
		/// </summary>
		/// <param name="defaultForceValue">The default force value.</param>
		public void UpdateToDefault(DefaultForceValue defaultForceValue)
		{
            bool send = false;

			foreach (var item in ActuatorItems)
			{
				if(SetToDefault(item, defaultForceValue))
                {
                    send = true;
                }
			}

            // Sends only if at least one digital default was actually applied.
            Strategy.Reset(send);
		}

		/// <summary>
		/// Determines if this actuator message can handle a particular <see cref="ActuatorForceData"/>, and can be added to it.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns>
		/// 	<c>true</c> if this instance [can handle] the specified data; otherwise, <c>false</c>.
		/// </returns>
		public bool CanHandle(ActuatorForceData data)
		{
			// Matches by reference on the item, not by value.
			return ActuatorItems.Any(actuatorItem => actuatorItem == data.TargetItem);
		}

        /// <summary>
        /// Applies the group values.
        /// </summary>
        /// <param name="data">The data.</param>
        private void ApplyGroupValues(ActuatorForceData data)
        {
            if (data.IsDigital)
            {
                // Replaces all group messages with one entry per mapping. Each entry's request
                // bytes are followed by the mapping data and keyed by its RequestOrder.
                ActuatorGroupMessages = new List<KeyValuePair<int, ActuatorGroupMessage>>();
                foreach (var digMap in data.ActuatorDigitalMappingGroup)
                {
                    var newRequest = new List<byte>(digMap.RequestData.Request);
                    newRequest.AddRange(digMap.Data);
                    ActuatorGroupMessages.Add(new KeyValuePair<int, ActuatorGroupMessage>(digMap.RequestOrder, new ActuatorGroupMessage
                        {
                            Text = digMap.DisplayText,
                            RequestDelay = digMap.RequestDelay,
                            RequestMessage = new Message(newRequest)
                        }));
                }
            }
            else
            {
                ApplyAnalogueValue(data);
            }
        }

        /// <summary>
        /// Applies the analogue value.
        /// </summary>
        /// <param name="data">The data.</param>
        private void ApplyAnalogueValue(ActuatorForceData data)
        {
            byte mask;

            var dataLength = data.TargetItem.DataLength;
            // A data length of zero is treated as a single byte.
            if (dataLength == 0)
            {
                dataLength = 1;
            }

            // Fractional parts are dropped by the cast to long before the value is split into
            // dataLength bytes.
            var valueArray = ConvertUtil.ToByteArray((long)data.AnalogueData, dataLength, true);

            // If  the Actuator payload has been constructed add the data to the buffer.  Otherwise
            // add the data to the request.
            if (_actuatorPayload.Length != 0)
            {
                for (var i = 0; i < dataLength; i++)
                {
                    // Merges the new byte with the existing one under the item's Mask, so other
                    // items' bits in that byte are kept. DataPosition + dataLength must fit the
                    // buffer.
                    mask = _actuatorPayload[data.TargetItem.DataPosition + i];
                    _actuatorPayload[data.TargetItem.DataPosition + i] = Service.HandleMaskMerge((byte)data.TargetItem.Mask, valueArray[i], mask);
                }
            }
            else
            {
                for (var i = 0; i < dataLength; i++)
                {
                    // With no payload buffer, the value is merged into the request data itself.
                    // That permanently changes _request for later joins.
                    mask = _request.Data[data.TargetItem.DataPosition + i];
                    _request.SetDataByte(Service.HandleMaskMerge((byte)data.TargetItem.Mask, valueArray[i], mask), data.TargetItem.DataPosition + i);
                }
            }

            // Join the request and the actuator payload, safe in the knowledge that any returned payload will be the correct
            // length.  At least it better had been...
            JoinRequestAndData();

            // An analogue message always ends up with exactly one group message: the full request,
            // with order 0 and no delay.
            ActuatorGroupMessages.Clear();
            ActuatorGroupMessages.Add(new KeyValuePair<int, ActuatorGroupMessage>(0,new ActuatorGroupMessage
                {
                    RequestDelay = 0,
                    Text = string.Empty,
                    RequestMessage = CurrentFullRequest
                }));

        }
	}
}
