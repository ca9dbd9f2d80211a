/*
 * Event data for an actuation outcome: a failure reason, an Error, the ActuatorItem concerned, and
 * flags for whether the pre-routine passed and whether the post-routine failed.
 */
using System;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.DataTypes.Actuators
{
    public class ActuatorFeedbackEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to ErrorDuringPreRoutine, the zero value, so an unset reason cannot be told
        /// apart from that failure.
        /// </summary>
        private ActuatorErrorReason _failReason;
        public ActuatorErrorReason FailReason
        {
            get { return _failReason; }
            set { _failReason = value; }
        }

        private Error _errorContainer;
        public Error ErrorContainer
        {
            get { return _errorContainer; }
            set { _errorContainer = value; }
        }

        private ActuatorItem _actuatorItem;
        public ActuatorItem ActuatorItem
        {
            get { return _actuatorItem; }
            set { _actuatorItem = value; }
        }

        /// <summary>
        /// The two flags point opposite ways. PreRoutinePassed true means success and
        /// PostRoutineFailed true means failure, and both default to false.
        /// </summary>
        private bool _preRoutinePassed;
        public bool PreRoutinePassed
        {
            get { return _preRoutinePassed; }
            set { _preRoutinePassed = value; }
        }

        private bool _postRoutineFailed;
        public bool PostRoutineFailed
        {
            get { return _postRoutineFailed; }
            set { _postRoutineFailed = value; }
        }

        public ActuatorFeedbackEventArgs()
        {
        }
    }
}
