/*
 * Exercises the guided routine engine through its public members and, where needed, its non-public
 * ones. The two run tests write an XML routine to a temporary file and load it. They point the
 * FormControlAssembly, StartNodeControl and StopNodeControl settings at the nested form controls,
 * then launch the routine in a GuidedRoutineControl, whose Close event marks the end of the run.
 * The data entry tests build elements through a DataEntryElements collection that carries the
 * variables they read names from. ReadingSystem feeds a fixed reading into run-routine and comms
 * nodes, whose ProcessingComms and DoCommsSetup are called by reflection. The last test checks the
 * expression evaluator directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.ExpressionEvaluation;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes;
using Brinetra.ThreeG.Runtime.CommsFramework;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;
using Brinetra.ThreeG.Utilities.Configuration;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    public class GuidedRoutineTests
    {
        // Start, then an assignment that counts @Count up and loops on itself while @Count < 3,
        // then the stop node.
        internal const string CountingRoutine = @"<?xml version=""1.0""?>
<GuidedRoutine>
  <Nodes>
    <StartNode Id=""0""><Branches><Branch NextNodeId=""1"" /></Branches></StartNode>
    <AssignmentNode Id=""1"" NodeName=""Count"">
      <Branches>
        <Branch NextNodeId=""1""><Condition TheExpression=""@Count &lt; 3"" /></Branch>
        <Branch NextNodeId=""2147483647"" />
      </Branches>
      <Assignments><Assignment VariableName=""@Count""><Expression TheExpression=""@Count + 1"" /></Assignment></Assignments>
    </AssignmentNode>
    <StopNode Id=""2147483647"" />
  </Nodes>
  <Variables><Variable Name=""@Count"" Type=""Int"" Value=""0"" /></Variables>
</GuidedRoutine>";

        /// <summary>
        /// The form the host shows for start and stop nodes: going on leaves the start node, and
        /// the stop node closes the routine.
        /// </summary>
        public class StepControl : UserControl, IFormControl
        {
            /// <summary>
            /// The node handed over by InitialiseControl; Refresh decides from it whether to close
            /// or to move on.
            /// </summary>
            private FormNode _node;

            /// <summary>
            /// Raised only from Refresh, when the node shown is the stop node.
            /// </summary>
            public new event EventHandler Close;

            /// <summary>
            /// The title is not used; only the node is kept.
            /// </summary>
            public void InitialiseControl(FormNode node, string title)
            {
                _node = node;
            }

            /// <summary>
            /// Implemented explicitly so it does not clash with Control's own public Refresh.
            /// Moving on at once from every node but the stop node lets a whole routine run without
            /// input.
            /// </summary>
            void IFormControl.Refresh()
            {
                if (_node is StopNode)
                    Close(this, EventArgs.Empty);
                else
                    _node.ExitNode();
            }
        }

        [Fact]
        public void RoutineFromXmlFileRunsThroughItsNodesToTheEnd()
        {
            // These settings are shared by the whole process, and the other run test sets
            // StartNodeControl to a different type. So each run test sets all three before
            // launching.
            ConfigurationSettings.AppSettings["FormControlAssembly"] = typeof(StepControl).Assembly.Location;
            ConfigurationSettings.AppSettings["StartNodeControl"] = typeof(StepControl).FullName;
            ConfigurationSettings.AppSettings["StopNodeControl"] = typeof(StepControl).FullName;
            // LoadFromFile takes a path, so the routine text goes through a temporary file,
            // deleted as soon as it is loaded.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, CountingRoutine);
            GuidedRoutine routine = GuidedRoutine.LoadFromFile(file);
            File.Delete(file);

            bool closed = false;
            GuidedRoutineControl control = new GuidedRoutineControl();
            control.Close += (sender, e) => closed = true;
            // The asserts that follow expect the whole run to be over when this call returns:
            // three visits to node 1, then the stop node. That holds because StepControl moves on
            // from each node at once.
            control.LaunchWizard(routine);

            Assert.True(closed);
            // Variable values are held as strings, so the count is compared as "3".
            Assert.Equal("3", routine.Variables["@Count"].Value);
            // Assert.Throws checks the exact type, so a missing file must come out as
            // FileNotFoundException and not as another exception.
            Assert.Throws<FileNotFoundException>(() => GuidedRoutine.LoadFromFile(file));
        }

        /// <summary>A start form that waits for the user to go on.</summary>
        public class WaitingStepControl : UserControl, IFormControl
        {
            private FormNode _node;

            /// <summary>
            /// Declared with empty accessors, so subscribing does nothing and this form never ends
            /// the routine; only the StepControl on the stop node does.
            /// </summary>
            event EventHandler IFormControl.Close { add { } remove { } }

            public void InitialiseControl(FormNode node, string title)
            {
                _node = node;
            }

            /// <summary>
            /// Left empty so the form waits on screen until GoOn is called.
            /// </summary>
            void IFormControl.Refresh()
            {
            }

            /// <summary>
            /// Acts as the user going on: exits the node received in InitialiseControl.
            /// </summary>
            public void GoOn()
            {
                _node.ExitNode();
            }
        }

        [Fact]
        public void AFormShownAgainAfterAnAssignmentStaysOnScreen()
        {
            // Both nested controls live in this test assembly, so StepControl's assembly location
            // serves for WaitingStepControl as well.
            ConfigurationSettings.AppSettings["FormControlAssembly"] = typeof(StepControl).Assembly.Location;
            ConfigurationSettings.AppSettings["StartNodeControl"] = typeof(WaitingStepControl).FullName;
            ConfigurationSettings.AppSettings["StopNodeControl"] = typeof(StepControl).FullName;
            // Start, then an assignment that goes back to the start while @Count < 2.
            string file = Path.GetTempFileName();
            // Sends node 1 back to the start node while @Count < 2. The first GoOn makes @Count 1
            // and shows the start form again. The second makes it 2, the condition fails, and the
            // stop node closes the routine.
            File.WriteAllText(file, CountingRoutine.Replace("<Branch NextNodeId=\"1\"><Condition TheExpression=\"@Count &lt; 3\"",
                                                            "<Branch NextNodeId=\"0\"><Condition TheExpression=\"@Count &lt; 2\""));
            GuidedRoutine routine = GuidedRoutine.LoadFromFile(file);
            File.Delete(file);

            bool closed = false;
            GuidedRoutineControl control = new GuidedRoutineControl();
            control.Close += (sender, e) => closed = true;
            control.LaunchWizard(routine);
            // Leaves the first start form; the assignment runs and the routine comes back to node
            // 0.
            ShownStart(control).GoOn();

            // Searched for again after the loop back; it must be found and not yet disposed.
            WaitingStepControl start = ShownStart(control);
            Assert.Equal("1", routine.Variables["@Count"].Value);
            Assert.NotNull(start);
            Assert.False(start.IsDisposed);
            // @Count becomes 2, 2 < 2 fails, and the unconditional branch reaches the stop node,
            // whose StepControl raises Close.
            start.GoOn();
            Assert.True(closed);
        }

        /// <summary>
        /// Depth-first search of the control tree. It gives the control itself if it is a
        /// WaitingStepControl, else the first child subtree holding one, else null. Select is lazy,
        /// so FirstOrDefault stops at the first match and later children are not visited.
        /// </summary>
        static WaitingStepControl ShownStart(Control control) =>
            control as WaitingStepControl ?? control.Controls.Cast<Control>().Select(ShownStart).FirstOrDefault(step => step != null);

        static DataEntryElement EntryWithVariables(params Variable[] variables)
        {
            DataEntryElements elements = new DataEntryElements { Variables = new Variables(variables) };
            DataEntryElement element = new DataEntryElement();
            elements.Add(element);
            return element;
        }

        [Fact]
        public void AnEntryPatternNamedByAVariableFollowsTheVariablesCurrentValue()
        {
            Variable pattern = new Variable("@Pattern", Variable.VariableType.String, "[0-9]+");
            DataEntryElement element = EntryWithVariables(pattern);
            // The pattern is given as a variable name, not a regular expression; it is looked up
            // again on each IsValid call.
            element.ValidationRegularExpression = "@Pattern";
            // The text checked is taken from the TextBox held in Tag.
            element.Tag = new TextBox { Text = "123" };
            Assert.True(element.IsValid());

            // Only the variable changes, yet the next check uses the new pattern, so nothing from
            // the first call is kept.
            pattern.Value = "[A-Z]+";
            Assert.False(element.IsValid());
            ((TextBox)element.Tag).Text = "ABC";
            Assert.True(element.IsValid());
            // The property still returns the variable name, not the pattern it resolved to.
            Assert.Equal("@Pattern", element.ValidationRegularExpression);
        }

        [Fact]
        public void AnEntryMatchingALaterAlternativeOfItsPatternIsValid()
        {
            DataEntryElement element = EntryWithVariables();
            // With a plain search, both "ABC" and "AB" would match the first alternative "A". The
            // test requires the whole text to match, so "ABC" passes only through the second
            // alternative and "AB" fails.
            element.ValidationRegularExpression = "A|ABC";
            element.Tag = new TextBox { Text = "ABC" };
            Assert.True(element.IsValid());
            ((TextBox)element.Tag).Text = "AB";
            Assert.False(element.IsValid());
        }

        [Fact]
        public void ADynamicLengthAsciiMaskHasOneCharacterPerLength()
        {
            // Worked case: @Length 4 with type ASCII makes the mask four A characters, one per
            // length unit. This replaces the longer mask assigned, its leading > included.
            DataEntryElement element = EntryWithVariables(new Variable("@Length", Variable.VariableType.Int, "4"));
            element.MaskedTextBoxDynamicLengthVariable = "@Length";
            element.MaskedTextBoxDynamicLengthTypeValue = "ASCII";
            element.MaskedTextBoxMask = ">AAAAAAAAAAAAAAAA";
            Assert.Equal("AAAA", element.MaskedTextBoxMask);

            // An empty or a null mask still yields a mask of the dynamic length, so the length
            // variable wins over whatever is assigned.
            element.MaskedTextBoxMask = "";
            Assert.Equal(4, element.MaskedTextBoxMask.Length);
            element.MaskedTextBoxMask = null;
            Assert.Equal(4, element.MaskedTextBoxMask.Length);
        }

        [Fact]
        public void EditingACopiedDataEntryStepLeavesTheOriginalAsItWas()
        {
            GuidedRoutine routine = new GuidedRoutine();
            // Parent links the step to the routine, from which its elements get their Variables.
            DataEntryFormNode step = new DataEntryFormNode { Parent = routine };
            step.DataEntryElements.Add(new DataEntryElement { VariableName = "@Vin" });
            step.DataEntryElements[0].DataEntryElementPhrase.PhraseMnemonic = "ENTER_VIN";

            // The asserts below require Clone to copy each element and its phrase, so edits to the
            // copy leave the original as it was. The copy's element must still share the routine's
            // Variables object.
            DataEntryFormNode copy = (DataEntryFormNode)step.Clone();
            copy.DataEntryElements[0].VariableName = "@Mileage";
            copy.DataEntryElements[0].DataEntryElementPhrase.PhraseMnemonic = "ENTER_MILEAGE";

            Assert.Equal("@Vin", step.DataEntryElements[0].VariableName);
            Assert.Equal("ENTER_VIN", step.DataEntryElements[0].DataEntryElementPhrase.PhraseMnemonic);
            Assert.Same(routine.Variables, copy.DataEntryElements[0].Variables);
        }

        [Fact]
        public void ARunRoutineStepReadsTheResultsItsRoutineFileLists()
        {
            GuidedRoutine routine;
            // The inner RoutineResult element is one result inside the outer RoutineResult list
            // element; FindNode looks the node up by its Id.
            GuidedRoutine.LoadFromString(@"<GuidedRoutine><Nodes><RunRoutineNode Id=""1"" Service=""ReadDataItem"">
  <RoutineDetails RoutineId=""R1""><RoutineResult><RoutineResult ResultId=""1"" ResultDescription=""Pressure"" /></RoutineResult></RoutineDetails>
</RunRoutineNode></Nodes></GuidedRoutine>", out routine);

            // Assert.Single fails unless exactly one result was read, and returns that one.
            RoutineResult result = Assert.Single(((RunRoutineNode)routine.FindNode(1)).RoutineDetails.RoutineResults);
            Assert.Equal("1", result.ResultId);
            Assert.Equal("Pressure", result.ResultDescription);
        }

        /// <summary>A control unit whose service reads 3.14159.</summary>
        public class ReadingSystem : IEcuSystem
        {
            class ReadingService : Service
            {
                /// <summary>
                /// The three base arguments are passed as null; nothing on the service is called
                /// but ReadDataItem.
                /// </summary>
                public ReadingService() : base(null, null, null) { }

                public override Error ReadDataItem(LiveDataItem dataItem, out double readValue)
                {
                    // With DecimalPlaces 2 on the node, this value is expected back in the
                    // variable as "3.14".
                    readValue = 3.14159;
                    // Returning no Error reports the read as a success.
                    return null;
                }
            }

            /// <summary>
            /// Only Services carries behaviour. The other members return null or true, and the
            /// events' empty accessors drop any handler.
            /// </summary>
            public Service Services { get; } = new ReadingService();
            public event EventHandler<Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs> CommsErrorEvent { add { } remove { } }
            public event EventHandler<FeedbackEventArgs> EcuSystemFeedbackEvent { add { } remove { } }
            public Configuration Config => null;
            public DownloaderContainer Downloader => null;
            public bool IsCommsRunning => true;
            public Error Close() => null;
            public Error Close(bool sendStopComms) => null;
            public Error Open(bool startComms) => null;
            public Error Reset() => null;
            public void Dispose() { }
        }

        [Fact]
        public void ARunRoutineStepWritesAReadValueWithItsDecimalPlaces()
        {
            GuidedRoutine routine;
            GuidedRoutine.LoadFromString(@"<GuidedRoutine><Nodes><RunRoutineNode Id=""1"" Service=""ReadDataItem"" DecimalPlaces=""2"">
  <CommsParametersNames><string>@Item</string><string>@Reading</string></CommsParametersNames>
</RunRoutineNode></Nodes>
<Variables><Variable Name=""@Item"" Type=""String"" Value="""" /><Variable Name=""@Reading"" Type=""Double"" Value=""0"" /></Variables></GuidedRoutine>", out routine);

            ReadingSystem system = new ReadingSystem();
            // ProcessingComms is not public, so it is reached by reflection; renaming it or
            // changing its parameters breaks the test only at run time. The arguments are the
            // system, the service method to call, a two-slot array for ReadDataItem's two
            // parameters, and the service type. @Item and @Reading line up with those two
            // parameters, so the reading of 3.14159, rounded to two places, is expected in
            // @Reading.
            typeof(RunRoutineNode).GetMethod("ProcessingComms", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(routine.FindNode(1),
                new object[] { system, typeof(Service).GetMethod("ReadDataItem"), new object[2], system.Services.GetType() });
            Assert.Equal("3.14", routine.Variables["@Reading"].Value);
        }

        [Theory]
        [InlineData("RunRoutineNode")]
        [InlineData("CommsNode")]
        public void ACommsStepKeepsDecimalsInTheRoutinesInvariantFormUnderACommaCulture(string nodeType)
        {
            GuidedRoutine routine;
            GuidedRoutine.LoadFromString(@"<GuidedRoutine><Nodes><" + nodeType + @" Id=""1"" Service=""ReadDataItem"" DecimalPlaces=""2"">
  <CommsParametersNames><string>@Item</string><string>@Reading</string></CommsParametersNames>
</" + nodeType + @"></Nodes>
<Variables><Variable Name=""@Item"" Type=""String"" Value="""" /><Variable Name=""@Reading"" Type=""Double"" Value=""1.5"" /></Variables></GuidedRoutine>", out routine);
            Node step = routine.FindNode(1);
            ReadingSystem system = new ReadingSystem();
            MethodInfo read = typeof(Service).GetMethod("ReadDataItem");
            // Arguments for DoCommsSetup; the array in the last slot is the one it fills from the
            // variables named in CommsParametersNames.
            object[] setup = { Guid.Empty, system, read, new object[2] };

            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE the comma is the decimal separator and the point a group separator. So
            // "1.5" read, or 3.14 written, with the current culture would not match the routine's
            // invariant text.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.True((bool)step.GetType().GetMethod("DoCommsSetup").Invoke(step, setup));
                // @Reading holds "1.5"; it must reach the argument array as the double 1.5.
                Assert.Equal(1.5, ((object[])setup[3])[1]);
                step.GetType().GetMethod("ProcessingComms", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(step,
                    new object[] { system, read, new object[2], system.Services.GetType() });
                // The rounded reading must be written with a point, and it must still compare as a
                // number once substituted into an expression.
                Assert.Equal("3.14", routine.Variables["@Reading"].Value);
                Assert.True(ExpressionEval.EvaluateBool(routine.Variables.Substitute("@Reading > 3")));
            }
            finally
            {
                // Restored in finally so the changed culture does not leak into other tests on
                // this thread.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ExpressionsFollowPrecedenceAndRejectWhatTheyCannotEvaluate()
        {
            // Multiplication binds tighter: 3 * 4 is 12, plus 2 is 14, and integer results come
            // back as long.
            Assert.Equal(14L, ExpressionEval.Evaluate("2 + 3 * 4"));
            // A single = compares here. (2 + 3) * 4 = 20 and "a" != "b" are both true, so the ||
            // with false is true too.
            Assert.True(ExpressionEval.EvaluateBool("(2 + 3) * 4 = 20 && \"a\" != \"b\" || false"));
            // A string plus a number joins them as text.
            Assert.Equal("ab1", ExpressionEval.Evaluate("\"ab\" + 1"));
            // Assert.Throws checks the exact type, so the evaluator must throw a plain Exception,
            // not a subclass. This holds for an unknown variable and for a non-boolean result
            // given to EvaluateBool.
            Assert.Throws<Exception>(() => ExpressionEval.Evaluate("@Unknown + 1"));
            Assert.Throws<Exception>(() => ExpressionEval.EvaluateBool("\"text\""));
        }
    }
}
