/*
 * Holds one user's feedback entry about a vehicle, as public fields that are set directly or
 * through the full constructor.
 */
using System;
using System.Dynamic;
using Brinetra.ThreeG.Utilities;


namespace Brinetra.ThreeG.DataTypes.Legislation
{
    public class FeedbackRecord
    {
        public string _userId;
        public string _vin;
        public EntitlementType _entitlement;
        public FeedbackServiceType _feedbackService;
        public FeedbackTaskType _feedbackTask;
        public DateTime _feedbackDateTime;
        public FeedbackStatusType _feedbackStatus;
        public string _comment;

        /// <summary>
        /// Leaves the strings null, the time at DateTime.MinValue and the other fields at their
        /// defaults.
        /// </summary>
        public FeedbackRecord()
        {
        }

        public FeedbackRecord(string userId, string vin, EntitlementType entitlement,
                              FeedbackServiceType feedbackService,
                              FeedbackTaskType feedbackTask,
                              FeedbackStatusType feedbackStatus,
                              string comment)
        {
            _userId = userId;
            _vin = vin;
            _entitlement = entitlement;
            _feedbackService = feedbackService;
            _feedbackTask = feedbackTask;
            _feedbackStatus = feedbackStatus;
            _comment = comment;
            // The record time is not a parameter. It is the machine's local time at construction,
            // not UTC.
            _feedbackDateTime = DateTime.Now;
        }

    }
}
