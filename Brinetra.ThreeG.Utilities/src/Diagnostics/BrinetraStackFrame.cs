/*
 * Holds the details of one stack frame as settable properties, with a getter method and ToString
 * over them. WinCEStackTrace creates these and fills only StringValue, MethodName and TypeName.
 * The other properties keep their constructor defaults.
 */
namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    public class BrinetraStackFrame
    {
        #region Constructors

        /// <summary>
        /// Numbers start at 0 and text starts as placeholder strings, so a frame whose parse filled
        /// nothing still returns non-null text.
        /// </summary>
        public BrinetraStackFrame()
        {
            this.FileColumnNumber = 0;
            this.FileLineNumebr = 0;
            this.FileName = "Not Avalible";
            this.ILOffset = 0;
            this.MethodName = "Not Avalible";
            this.NativeOffset = 0;
            this.NamespaceName = "NotAvalible";
            this.TypeName = "Not Avalible";
            this.StringValue = "Not Avalible";
        }

        #endregion
        
        #region Properties

        public int FileColumnNumber { get; set; }

        public int FileLineNumebr { get; set; }

        public string FileName { get; set; }

        public int ILOffset { get; set; }

        public string MethodName { get; set; }

        public int NativeOffset { get; set; }

        public string TypeName { get; set; }

        public string NamespaceName { get; set; }

        public string StringValue { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each Get method returns its property unchanged, so setting a property changes what the
        /// matching getter reports.
        /// </summary>
        public int GetFileColumnNumber()
        {
            return this.FileColumnNumber;
        }

        public int GetFileLineNumber()
        {
            return this.FileLineNumebr;
        }

        public string GetFileName()
        {
            return this.FileName;
        }

        public int GetILOffset()
        {
            return this.ILOffset;
        }

        public string GetMethodName()
        {
            return this.MethodName;
        }

        public int GetNativeOffset()
        {
            return this.NativeOffset;
        }

        public string GetNamespcaeName()
        {
            return this.NamespaceName;
        }

        public string GetTypeName()
        {
            return this.TypeName;
        }

        /// <summary>
        /// Returns StringValue rather than building text from the other properties. For frames
        /// parsed by WinCEStackTrace this is the raw trace line, including any trailing '\r'.
        /// </summary>
        public override string ToString()
        {
            return this.StringValue;
        }

        #endregion
    }
}
