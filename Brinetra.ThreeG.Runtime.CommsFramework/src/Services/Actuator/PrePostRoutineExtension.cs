/*
 * Runs one pre or post routine against the actuator service and works out whether it passed.
 * HandleRoutine performs the routine's call or read and stores the error and any read data on the
 * routine. It then calls CalculatePrePostRoutineResult, which range-checks ScaledValue for
 * measurement reads and scaled transaction reads and passes everything else; an error then forces
 * Result to false.
 */
using System;
using System.Reflection;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Services.Interfaces;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator
{
    public static class PrePostRoutineExtension
    {
        public static Error HandleRoutine(this ActuatorPrePostRoutine routine, IActuatorService service)
        {
            Error errorContainer = null;

            switch (routine.RoutineType)
            {
                case ActuatorPrePostRoutine.PrePostRoutineType.ExtendedFunction:
                    // Invokes the method named FunctionName on the service's runtime type by
                    // reflection, with no arguments, and takes its return value as the error.
                    errorContainer =
                        (Error)
                        service.GetType().InvokeMember(routine.FunctionName, BindingFlags.InvokeMethod, null, service, null);
                    // CalculatePrePostRoutineResult below overwrites this, so for this type Result
                    // ends up true exactly when no error came back.
                    routine.Result = errorContainer == null;
                    break;
                case ActuatorPrePostRoutine.PrePostRoutineType.ReadMeasurement:
                    double scaledValue;
                    errorContainer = service.ReadDataItem(routine.ActuatorLiveItem, out scaledValue);
                    routine.ScaledValue = scaledValue;
                    break;
                case ActuatorPrePostRoutine.PrePostRoutineType.ReadTransactionResponse:
                    var transaction = service.DoServiceTransaction(routine.Request, null, 0);
                    errorContainer = transaction.Error;
                    if (errorContainer == null)
                    {
                        // The payload is stored only on success; after a failure ResponsePayload
                        // keeps its earlier value.
                        routine.ResponsePayload = transaction.ResponsePayload.Data;
                    }
                    break;
            }

            routine.ErrorContainer = errorContainer;
            routine.CalculatePrePostRoutineResult();
            if (errorContainer != null)
            {
                routine.Result = false;
            }
            
            return errorContainer;
        }

        public static void CalculatePrePostRoutineResult(this ActuatorPrePostRoutine actuatorPrePostRoutine)
        {
            // Scales within 0.0001 of zero count as unscaled, so such transaction reads pass
            // without a range check.
            if (((actuatorPrePostRoutine.RoutineType ==
                  ActuatorPrePostRoutine.PrePostRoutineType.ReadTransactionResponse) &&
                 (Math.Abs(actuatorPrePostRoutine.Scale) > 0.0001)) ||
                (actuatorPrePostRoutine.RoutineType == ActuatorPrePostRoutine.PrePostRoutineType.ReadMeasurement))
            {
                // Bounds are inclusive: with a minimum of 10 and a maximum of 20, the values 10
                // and 20 pass and 20.5 fails.
                actuatorPrePostRoutine.Result = (actuatorPrePostRoutine.ScaledValue >=
                                                 actuatorPrePostRoutine.ExpectedValueMin) &&
                                                (actuatorPrePostRoutine.ScaledValue <=
                                                 actuatorPrePostRoutine.ExpectedValueMax);
            }
            else
            {
                actuatorPrePostRoutine.Result = true;
            }
        }
    }
}
