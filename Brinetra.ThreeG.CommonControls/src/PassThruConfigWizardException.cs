/*
 * Exception for the pass-through configuration wizard, declared outside any namespace. The
 * ScreenPhrases constructors use error.ToString() as the message, and the protected constructor
 * rebuilds an instance from SerializationInfo, as a [Serializable] exception requires.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class PassThruConfigWizardException : Exception
{
    #region Constructors
    public PassThruConfigWizardException()
    {
    }

    /// <summary>
    /// The message is taken from error.ToString(), so error must not be null.
    /// </summary>
    public PassThruConfigWizardException(Brinetra.ThreeG.CommonControls.PassThruConfigWizard.ScreenPhrases error)
        : base(error.ToString())
    {
    }

    public PassThruConfigWizardException(Brinetra.ThreeG.CommonControls.PassThruConfigWizard.ScreenPhrases error, Exception inner)
        : base(error.ToString(), inner)
    {
    }

    public PassThruConfigWizardException(string message)
        : base(message)
    {
    }
    
    public PassThruConfigWizardException(string message, Exception inner)
        : base(message, inner)
    {
    }

    protected PassThruConfigWizardException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
    #endregion
}
