/*
 * Contract for an actuator strategy: it gathers actuator items, exposes the current message and
 * whether it should be sent, advances through Step, and raises an event when complete.
 */
using System;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator
{
    public interface IActuatorStrategy
    {
        ActuatorMessage Context { get; set; }
        bool ShouldSend { get; }
        Message CurrentMessage { get; }
        bool Complete { get; }

        void Add(ActuatorItem actuatorItem);
        void Reset(bool sendNow);
        void Step();

        event EventHandler<ActuatorStrategyEventArgs> ActuatorStrategyCompletedEvent;
    }
}
