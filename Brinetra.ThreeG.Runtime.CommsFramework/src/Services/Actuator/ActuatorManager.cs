/*
 * Drives a set of actuator items through start, update and stop against an IActuatorService, with
 * each phase serialised on _processingLock. Starting runs the de-duplicated, sorted pre routines,
 * merges items into shared ActuatorMessage objects and resets them. It then steps every message
 * until each one is complete or holds an error, sending whatever request the message's strategy
 * asks for. Updates route new force values to the matching message and step again, but give way to
 * a later update or stop through _stopRequested. Stopping forces post-actuator defaults, runs post
 * routines and releases the messages only when those return no error.
 */
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Services;
using Brinetra.ThreeG.Runtime.CommsFramework.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator
{
    public class ActuatorManager
    {
        public delegate void ActuatorErrorEventHandler(object obj, ActuatorFeedbackEventArgs e);

        /// <summary>
        /// Messages built from the current items: null before the first start, and null again after
        /// a stop whose post routines return no error.
        /// </summary>
        private List<ActuatorMessage> _actuatorMessages;
        /// <summary>
        /// Items of the latest start, kept so that routine failures can be traced back to the items
        /// that declared them.
        /// </summary>
        private List<ActuatorItem> _actuatorItems;
        /// <summary>
        /// Routines gathered from every item, each one kept once and sorted by RoutineOrder; the
        /// lists are rebuilt on each start.
        /// </summary>
        private List<ActuatorPrePostRoutine> _preRoutines;
        private List<ActuatorPrePostRoutine> _postRoutines;
        
        public event ActuatorErrorEventHandler ActuatorErrorEvent;
        public event EventHandler<EventArgs> ActuatorManagerStrategyCompletedEvent; 

        private readonly IActuatorService _service;

        /// <summary>
        /// Set by UpdateActuatorValues and HandleStopActuators before they wait for the lock, so
        /// that an update loop holding the lock exits; volatile so the looping thread sees the
        /// write without taking the lock.
        /// </summary>
        private volatile bool _stopRequested;
        /// <summary>
        /// Serialises start, update and stop, so only one of them uses the messages at a time.
        /// </summary>
        private object _processingLock;

        public ActuatorManager(IActuatorService service)
        {
            _service = service;
            _processingLock = new object();
            _postRoutines = new List<ActuatorPrePostRoutine>();
            _preRoutines = new List<ActuatorPrePostRoutine>();
        }

        /// <summary>
        /// Returns the first error from pre routines, from merging, or from any item before or
        /// after sending, or null. For example, two items where one is exclusive throw before
        /// anything runs, while a single exclusive item is accepted.
        /// </summary>
        public Error InitialiseStartActuators(List<ActuatorItem> items)
        {
            if (items.Count > 1)
            {
                if (items.Any(item => item.IsExclusive))
                {
                    throw new InvalidOperationException("Exclusive Actuator Items can not be combined with others");
                }
            }

            lock (_processingLock)
            {
                _actuatorMessages = new List<ActuatorMessage>();
                _actuatorItems = items;

                // Check if pre routines exist and set up for them.
                InitialisePrePostRoutines(items);
                // Pre routines run before any message exists; on failure _actuatorMessages stays
                // an empty list, so a later stop forces nothing but still runs the post routines.
                Error errorContainer = ExecutePreRoutines();
                if (errorContainer != null)
                {
                    return errorContainer;
                }


                // Initialise the message group
                foreach (ActuatorItem actuatorItem in items)
                {
                    try
                    {
                        // Items that an existing message accepts share that message and its
                        // request sequence; an InconsistentDataException from merging ends the
                        // start as an Error.
                        CreateOrMergeAccuatorMessage(actuatorItem);
                    }
                    catch (InconsistentDataException ie)
                    {
                        return ie.AsError();
                    }
                }

                foreach (ActuatorMessage message in _actuatorMessages)
                {
                    // Messages are new on every start, so each handler is attached once per
                    // message and forwarded through ActuatorManagerStrategyCompletedEvent.
                    message.Strategy.ActuatorStrategyCompletedEvent += Strategy_ActuatorStrategyCompletedEvent;
                    message.Reset(message.RequiresPreDefaultForceValue);
                }


                // Errors already held by items stop the start before any request is sent.
                errorContainer = CheckAllForError(items);
                if (errorContainer != null)
                {
                    return errorContainer;
                }

                // Send Messages
                ProcessToCompletion();

                // Stepping copies each message's error onto its items, so this second check also
                // sees send failures.
                var error = CheckAllForError(items);

                return error;
            }
        }

        /// <summary>
        /// Re-raises a strategy's completion with the manager as sender and the strategy's own
        /// event args.
        /// </summary>
        private void Strategy_ActuatorStrategyCompletedEvent(object sender, EventArgs e)
        {
            if (ActuatorManagerStrategyCompletedEvent != null)
            {
                ActuatorManagerStrategyCompletedEvent(this, e);
            }
        }

        /// <summary>
        /// Returns the first non-null ErrorContainer in item order, or null when none is set.
        /// </summary>
        private static Error CheckAllForError(List<ActuatorItem> items)
        {
            return (from item in items
                    where item.ErrorContainer != null
                    select item.ErrorContainer).FirstOrDefault();
        }

        /// <summary>
        /// Adds the item to the first existing message, in creation order, whose CanAdd accepts it;
        /// otherwise it starts a new message for it.
        /// </summary>
        private void CreateOrMergeAccuatorMessage(ActuatorItem item)
        {
            foreach (var actuatorMessage in _actuatorMessages)
            {
                if (actuatorMessage.CanAdd(item))
                {
                    actuatorMessage.Add(item);
                    return;
                }
            }

            // Remaining here since couldn't be added to any existing messages, so 
            // create a new one.
            _actuatorMessages.Add(new ActuatorMessage(item));
        }

        /// <summary>
        /// Raises ActuatorErrorEvent for one item with the given reason; does nothing when no
        /// handler is attached.
        /// </summary>
        private void SendActuatorErrorEvent(ActuatorItem actItem, ActuatorErrorReason reason)
        {
            if (ActuatorErrorEvent != null)
            {
                ActuatorErrorEvent(this,
                    new ActuatorFeedbackEventArgs
                    {
                        ActuatorItem = actItem,
                        FailReason = reason
                    });
            }
        }

        /// <summary>
        /// Routes each force value to a message, then steps all messages until each one is complete
        /// or in error, or until another update or a stop sets _stopRequested.
        /// </summary>
        public void UpdateActuatorValues(List<ActuatorForceData> dataItems)
        {
            // Ask any running loop to stop
            _stopRequested = true;
            lock (_processingLock)
            {
                // Cleared only once the lock is held, because the request set above has already
                // ended the previous loop, and ending it is what released the lock.
                _stopRequested = false;

                // For each item, get the message request id and check for the corresponding message
                // in the messagelist.
                foreach (ActuatorForceData data in dataItems)
                {
                    // The first message whose CanHandle accepts the data receives it;
                    // Enumerable.First throws InvalidOperationException when none does, leaving
                    // later data items unapplied.
                    _actuatorMessages.First(message => message.CanHandle(data)).UpdateValue(data);
                }

                // Unlike ProcessToCompletion, this loop also checks _stopRequested after each full
                // pass, so a waiting update or stop gets the lock within one pass.
                while (!_actuatorMessages.TrueForAll(message => message.Complete || message.ErrorContainer != null)
                       && !_stopRequested)
                {
                    ProcessSteps();
                }
            }
        }

        /// <summary>
        /// One pass steps every message once, in list order, and sends its current request when
        /// asked, so messages interleave rather than finishing one at a time.
        /// </summary>
        private void ProcessSteps()
        {
            foreach (ActuatorMessage actuatorMessage in _actuatorMessages)
            {
                actuatorMessage.Step();
                if (actuatorMessage.ShouldSend)
                {
                    Send(actuatorMessage);
                }

                // Transfer ErrorContainer
                ActuatorMessage message = actuatorMessage;
                // Overwrites each item's ErrorContainer with the message's, including null, so
                // after a step item errors mirror their message.
                actuatorMessage.ActuatorItems.ForEach(item => item.ErrorContainer = message.ErrorContainer);

                if (actuatorMessage.ErrorContainer != null)
                {
                    // Raised again on each further pass while other messages are still running,
                    // since a message in error is still stepped.
                    actuatorMessage.ActuatorItems.ForEach(
                        item => SendActuatorErrorEvent(item, ActuatorErrorReason.SeednKeyProblem));
                }
            }
        }

        /// <summary>
        /// Sends the strategy's current request and stores the result in LastTransaction, which the
        /// polling strategy compares with its first request.
        /// </summary>
        private void Send(ActuatorMessage message)
        {
            message.LastTransaction = _service.DoServiceTransaction(message.CurrentMessage, null, 0);
        }

        /// <summary>
        /// Returns null when nothing was started or the messages were already released. Otherwise
        /// it returns the post-routine result and keeps the messages when that is non-null, so a
        /// later stop repeats the defaults and routines.
        /// </summary>
        public Error HandleStopActuators()
        {
            // Stop the main loop
            _stopRequested = true;
            
            lock (_processingLock)
            {
                if (_actuatorMessages == null)
                {
                    return null;
                }

                // Defaults are forced and sent to completion before any post routine runs.
                ForceDefaultActuatorValues(DefaultForceValue.PostActuator);

                Error error = ExecutePostRoutines();
                if (error == null)
                {
                    _actuatorMessages = null;
                }

                return error;
            }
        }

        private void ForceDefaultActuatorValues(DefaultForceValue defaultForceValue)
        {
            foreach (ActuatorMessage actuatorMessage in _actuatorMessages)
            {
                actuatorMessage.UpdateToDefault(defaultForceValue);
            }

            // Force the items to be sent
            ProcessToCompletion();
        }

        private void ProcessToCompletion()
        {
            while (
                !_actuatorMessages.TrueForAll(
                    message => message.Complete || message.ErrorContainer != null))
            {
                ProcessSteps();
            }
        }

        /// <summary>
        /// Collects every item's pre and post routines, each one once by Contains, so a routine
        /// shared by several items runs only once.
        /// </summary>
        private void InitialisePrePostRoutines(List<ActuatorItem> actItems)
        {
            _preRoutines.Clear();
            _postRoutines.Clear();
            foreach (ActuatorItem actItem in actItems)
            {
                foreach (ActuatorPrePostRoutine routine in actItem.ActuatorPreRoutines)
                {
                    if (!_preRoutines.Contains(routine))
                    {
                        _preRoutines.Add(routine);
                    }
                }

                foreach (ActuatorPrePostRoutine routine in actItem.ActuatorPostRoutines)
                {
                    if (!_postRoutines.Contains(routine))
                    {
                        _postRoutines.Add(routine);
                    }
                }
            }

            // Sort the routines based on the routine order
            _preRoutines.Sort(CompareByRoutine);
            // Sorts by ascending RoutineOrder; List.Sort is not stable, so routines with equal
            // order keep no fixed relative order.
            _postRoutines.Sort(CompareByRoutine);
        }

        /// <summary>
        /// Reports OverlineValue to each declaring item when a routine failed only its result
        /// check, and ResetUnable when the routine returned an error.
        /// </summary>
        private Error ExecutePostRoutines()
        {
            if (_postRoutines == null)
            {
                return null;
            }

            List<ActuatorPrePostRoutine> failedRoutines = HandlePrePostRoutines(_postRoutines);

            foreach (ActuatorPrePostRoutine failedRoutine in failedRoutines)
            {
                foreach (ActuatorItem item in _actuatorItems)
                {
                    if (item.ActuatorPostRoutines.Contains(failedRoutine))
                    {
                        SendActuatorErrorEvent(item,
                            failedRoutine.ErrorContainer == null
                            ? ActuatorErrorReason.OverlineValue
                            : ActuatorErrorReason.ResetUnable);
                    }
                }
            }

            // Returns the first failed routine's error container, which is null when that routine
            // failed only its result check.
            return failedRoutines.Count == 0 ? null : failedRoutines[0].ErrorContainer;
        }

        /// <summary>
        /// Reports None to each declaring item when a routine failed only its result check, and
        /// SecurityProblem when the routine returned an error.
        /// </summary>
        private Error ExecutePreRoutines()
        {
            List<ActuatorPrePostRoutine> failedRoutines = HandlePrePostRoutines(_preRoutines);

            foreach (ActuatorPrePostRoutine failedRoutine in failedRoutines)
            {
                foreach (ActuatorItem item in _actuatorItems)
                {
                    if (item.ActuatorPreRoutines.Contains(failedRoutine))
                    {
                        SendActuatorErrorEvent(item,
                            failedRoutine.ErrorContainer == null
                            ? ActuatorErrorReason.None
                            : ActuatorErrorReason.SecurityProblem);
                    }
                }
            }

            // A routine that ran but gave a false result has no error container of its own, and
            // still stops the start.
            return failedRoutines.Count == 0 ? null : failedRoutines[0].ErrorContainer
                ?? new Error(null, ErrorLevel.Warning, ErrorNumberType.ActuatorStartError, "Pre-routine failed", failedRoutines[0].Description ?? string.Empty);
        }

        /// <summary>
        /// Runs every routine even after an earlier one fails; a routine counts as failed when
        /// HandleRoutine returns an error or leaves Result false.
        /// </summary>
        private List<ActuatorPrePostRoutine> HandlePrePostRoutines(List<ActuatorPrePostRoutine> routines)
        {
            List<ActuatorPrePostRoutine> failedRoutines = new List<ActuatorPrePostRoutine>();

            foreach (ActuatorPrePostRoutine routine in routines)
            {
                if (routine.HandleRoutine(_service) != null || !routine.Result)
                {
                    failedRoutines.Add(routine);
                }
            }

            return failedRoutines;
        }

        /// <summary>
        /// Ascending order: x with order 3 and y with order 1 gives 1, so the routine with order 1
        /// runs first.
        /// </summary>
        private static int CompareByRoutine(ActuatorPrePostRoutine x, ActuatorPrePostRoutine y)
        {
            if (x.RoutineOrder == y.RoutineOrder)
            {
                return 0;
            }

            if (x.RoutineOrder > y.RoutineOrder)
            {
                return 1;
            }

            return -1;
        }
    }
}
