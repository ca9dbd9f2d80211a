/*
 * Declares two read-only attributes: one marks a method with a designer-visibility flag, and the
 * other tags a parameter with a COMMS_PARAMETER_TYPE. Each can be applied only once per target and
 * is not inherited.
 */
using System;

namespace Brinetra.ThreeG.Runtime.CommsFramework
{
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
  public class GuidedRoutineCommsMethodAttribute : Attribute
  {
    private bool _showInDesigner;
    public GuidedRoutineCommsMethodAttribute(bool showInDesigner)
      : base()
    {
      _showInDesigner = showInDesigner;
    }

    public bool ShowInDesigner
    {
      get { return _showInDesigner; }
    }
  }

  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
  public class GuidedRoutineCommsParameterAttribute : Attribute
  {
    private COMMS_PARAMETER_TYPE _commsParameterType;
    public GuidedRoutineCommsParameterAttribute(COMMS_PARAMETER_TYPE commsParameterType)
    {
      _commsParameterType = commsParameterType;
    }
    /// <summary>
    /// Leaves CommsParameterType at the enum's default value, which is zero.
    /// </summary>
    public GuidedRoutineCommsParameterAttribute()
    {
    }

    public COMMS_PARAMETER_TYPE CommsParameterType
    {
      get { return _commsParameterType; }
    }
  }
}
