/*
 * Describes one actuator on top of the inherited DataItem fields: its control type, request, help
 * texts, scaling, digital sequences and pre/post routines. Sequences and routines can be assigned
 * directly or loaded on first read through the three Func properties. Each getter caches the
 * loaded value in a backing field, and assigning null clears that cache so the next read loads
 * again. PreDefaultMappings and PostDefaultMappings pick one sequence from the dictionary by the
 * pre or post default force value. They throw InconsistentDataException when that cannot be done.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.DataTypes.Actuators
{
    public class ActuatorItem : DataItem
    {
        /// <summary>
        /// If I'm a child item, the parent mnemonic
        /// </summary>
        public string ActuatorDisplayGroupMnemonic { get; set; }

        /// <summary>
        /// Indicates whether this actuator requires special pass through of pre/post routines.
        /// This ensures precedence is respected.
        /// </summary>
        public string ActuatorRoutineGroup { get; set; }

        /// <summary>
        /// Actuator Array Positon
        /// </summary>
        public int ActuatorArrayPosition { get; set; }

        /// <summary>
        /// Actuator Bit Position
        /// </summary>
        public int ActuatorBitPosition { get; set; }

        /// <summary>
        /// Actuator Exclusivity
        /// </summary>
        public bool IsExclusive { get; set; }

        /// <summary>
        /// ControlType reads as SlideBar, value 0, when never set.
        /// </summary>
        public ActuatorControlType ControlType { get; set; }

        public int DataLength { get; set; }

        public int PayloadLength { get; set; }

        public float Scale { get; set; }

        public float Offset { get; set; }

        // Legacy
        public int ForceCount { get; set; }
        public int DefaultForceValue { get; set; }

        public string HelpText { get; set; }
        public string PreHelpText { get; set; }
        public string PostHelpText { get; set; }
        public int Timeout { get; set; }

        /// <summary>
        /// RequestData is separate from the inherited Request that the full constructor sets.
        /// </summary>
        public RequestData RequestData { get; set; }

        /// <summary>
        /// <para>True/False</para>
        /// <para>Unused when ControlType = Sequence</para>
        /// </summary>
        public bool IsDigital { get; set; }

        /// <summary>
        /// <para>-1 Force value not used.</para>
        /// <para>Ints larger than -1 correspond to digital sequence id</para>
        /// </summary>
        public int PreDefaultForceValue { get; set; }
        /// <summary>
        /// <para>-1 Force value not used.</para>
        /// <para>Ints larger than -1 correspond to digital sequence id</para>
        /// </summary>
        public int PostDefaultForceValue { get; set; }

        public AssemblyClassData StrategyClass { get; set; }

        public string ObdDongleActuatorItemType { get; set; }

        public Guid RequestResponseId { get; set; }

        /// <summary>
        /// Returns the cached dictionary if there is one. Otherwise it runs
        /// DigitalMappingGroupsRetrievalAction and caches the result, or returns null when no
        /// loader is set. A loader that returns null is run again on the next read, because the
        /// cache stays empty.
        /// </summary>
        public Dictionary<int, List<ActuatorDataMapping>> ActuatorDigitalMappingGroups
        {
            get
            {
                if (_actuatorDigitalMappingGroups != null)
                {
                    return _actuatorDigitalMappingGroups;
                }
                if (DigitalMappingGroupsRetrievalAction != null)
                {
                    // Once cached, the result is kept, so later changes in whatever the loader
                    // reads from are not seen until the property is set to null.
                    _actuatorDigitalMappingGroups = DigitalMappingGroupsRetrievalAction();
                    return _actuatorDigitalMappingGroups;
                }
                else
                {
                    return null;
                }

            }
            set { _actuatorDigitalMappingGroups = value; }
        }
        private Dictionary<int, List<ActuatorDataMapping>> _actuatorDigitalMappingGroups;

        /// <summary>
        /// Unlike the mapping groups, this never returns null when no loader is set. An empty list
        /// is created and cached, so items added to it persist. A loader that returns null gives
        /// null on that read and is called again on the next one.
        /// </summary>
        public List<ActuatorPrePostRoutine> ActuatorPreRoutines
        {
            get
            {
                if (_actuatorPreRoutines != null)
                {
                    return _actuatorPreRoutines;
                }
                else
                {
                    if (PreRoutinesRetrievalAction != null)
                    {
                        _actuatorPreRoutines = PreRoutinesRetrievalAction();
                    }
                    else
                    {
                        _actuatorPreRoutines = new List<ActuatorPrePostRoutine>();
                    }
                    return _actuatorPreRoutines;
                }

            }
            set { _actuatorPreRoutines = value; }
        }

        /// <summary>
        /// Same lazy rule as ActuatorPreRoutines, using PostRoutinesRetrievalAction.
        /// </summary>
        public List<ActuatorPrePostRoutine> ActuatorPostRoutines
        {
            get
            {
                if (_actuatorPostRoutines != null)
                {
                    return _actuatorPostRoutines;
                }
                else
                {
                    if (PostRoutinesRetrievalAction != null)
                    {
                        _actuatorPostRoutines = PostRoutinesRetrievalAction();
                    }
                    else
                    {
                        _actuatorPostRoutines = new List<ActuatorPrePostRoutine>();
                    }
                    return _actuatorPostRoutines;
                }

            }
            set { _actuatorPostRoutines = value; }
        }

        /// <summary>
        /// The loaders are called only from the getters above, and only while the matching backing
        /// field is null. A loader set after a value is cached has no effect until the property is
        /// set to null.
        /// </summary>
        public Func<List<ActuatorPrePostRoutine>> PreRoutinesRetrievalAction { get; set; }

        public Func<List<ActuatorPrePostRoutine>> PostRoutinesRetrievalAction { get; set; }

        public Func<Dictionary<int, List<ActuatorDataMapping>>> DigitalMappingGroupsRetrievalAction { get; set; }

        /// <summary>
        /// Reading this may call DigitalMappingGroupsRetrievalAction. Example: IsDigital true and
        /// PreDefaultForceValue 2 return the list stored under key 2.
        /// </summary>
        public List<ActuatorDataMapping> PreDefaultMappings
        {
            get
            {
                List<ActuatorDataMapping> digital = null;
                // It throws when the dictionary is null, when the value is -1, or when the item is
                // not digital. A value missing from the dictionary is not checked here, so the
                // indexer throws KeyNotFoundException instead.
                if (ActuatorDigitalMappingGroups != null && PreDefaultForceValue != -1 && IsDigital)
                {
                    digital = ActuatorDigitalMappingGroups[PreDefaultForceValue];
                }
                else
                {
                    throw new InconsistentDataException(
                        new Error(null, ErrorLevel.Recoverable, ErrorNumberType.Comms_Services_ErrorObtainingDefaultForceValue,
                                  "Unable to find PreDefaultForceValue actuator mappings.", string.Empty));
                }
                return digital;
            }
        }

        /// <summary>
        /// Mirrors PreDefaultMappings, using PostDefaultForceValue and the same exceptions.
        /// </summary>
        public List<ActuatorDataMapping> PostDefaultMappings
        {
            get
            {
                List<ActuatorDataMapping> digital = null;
                if (ActuatorDigitalMappingGroups != null && PostDefaultForceValue != -1 && IsDigital)
                {
                    digital = ActuatorDigitalMappingGroups[PostDefaultForceValue];
                }
                else
                {
                    throw new InconsistentDataException(
                        new Error(null, ErrorLevel.Recoverable, ErrorNumberType.Comms_Services_ErrorObtainingDefaultForceValue,
                                  "Unable to find PostDefaultForceValue actuator mappings.", string.Empty));
                }
                return digital;
            }
        }

        private List<ActuatorPrePostRoutine> _actuatorPreRoutines;

        private List<ActuatorPrePostRoutine> _actuatorPostRoutines;

        public ActuatorItem()
        {
        }

        /// <summary>
        /// UID, Mnemonic, ShortDescription, Request, Units, DataPosition, Mask, MinValue and
        /// MaxValue come from DataItem. RequestData, StrategyClass, ObdDongleActuatorItemType,
        /// RequestResponseId and the mapping groups are not set here; the groups are left to their
        /// setter or loader.
        /// </summary>
        public ActuatorItem(Guid id, string mnemonic, string actuatorDisplayGroupMnemonic, string actuatorRoutineGroup,
                            ActuatorControlType controlType, string description, string helpText, string preHelpText, string postHelpText,
                            Message request, List<ActuatorPrePostRoutine> preRoutines, List<ActuatorPrePostRoutine> postRoutines,
                            List<ActuatorDataMapping> actuatorDigitalMapping, bool isDigital, bool isExclusive,
                            string units, int dataLength, int payloadLength, int dataPosition, uint mask, double minValue, double maxValue,
                            float scale, float offset, int forceCount, int defaultForceValue, int timeout, int actArrayPosition, int actBitPosition,
                            int preDefaultForceValue, int postDefaultForceValue)
        {
            UID = id;
            Mnemonic = mnemonic;
            ActuatorDisplayGroupMnemonic = actuatorDisplayGroupMnemonic;
            ActuatorRoutineGroup = actuatorRoutineGroup;
            ControlType = controlType;
            ShortDescription = description;
            HelpText = helpText;
            PreHelpText = preHelpText;
            PostHelpText = postHelpText;
            Request = request;
            // Passing null lists here leaves the routine caches empty. The getters then fall back
            // to the loaders or to a new empty list.
            ActuatorPreRoutines = preRoutines;
            ActuatorPostRoutines = postRoutines;

            IsDigital = isDigital;
            IsExclusive = isExclusive;
            Units = units;
            DataLength = dataLength;
            PayloadLength = payloadLength;
            DataPosition = dataPosition;
            Mask = mask;
            MinValue = minValue;
            MaxValue = maxValue;
            Scale = scale;
            Offset = offset;
            ForceCount = forceCount;
            DefaultForceValue = defaultForceValue;
            Timeout = timeout;
            ActuatorArrayPosition = actArrayPosition;
            ActuatorBitPosition = actBitPosition;
            PreDefaultForceValue = preDefaultForceValue;
            PostDefaultForceValue = postDefaultForceValue;
        }
    }

    /// <summary>
    /// Values are stored as ints, so member order matters. By implicit numbering after Selective,
    /// Unspecified is 7, MeasurementByte 8 and ControlAnaloguePin 9.
    /// </summary>
    public enum ActuatorControlType
    {
        SlideBar = 0,
        PushButton = 1,
        NumericUpDown = 2,
        TwoState = 3,
        MultiState = 4,
        Sequence = 5,
        Selective = 6,
        // Names the callers use: new values first, then names for values above.
        Unspecified,
        MeasurementByte,
        ControlAnaloguePin
    }
}
