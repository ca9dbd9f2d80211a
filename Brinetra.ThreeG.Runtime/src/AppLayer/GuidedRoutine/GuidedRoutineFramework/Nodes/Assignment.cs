using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.ExpressionEvaluation;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    [XmlType]
    public class Assignment
    {
        private string _dllName = string.Empty;

        [XmlElement]
        public Expression Expression { get; set; }

        [XmlAttribute]
        [Editor(
            "Brinetra.Portal.GuidedRoutineEditor.PropertyEditors.VariableEditor, Brinetra.Portal.GuidedRoutineEditor.PropertyEditors",
            "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public string VariableName { get; set; }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string ClassName { get; set; }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string Namespace { get; set; }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        [ReadOnly(true)]
        [Browsable(false)]
        public string AssemblyName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        public Assignment()
        {
            Expression = new Expression();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Assignment"/> class.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="expression">The expression.</param>
        public Assignment(string variableName, Expression expression)
        {
            VariableName = variableName;
            Expression = expression;
        }

        public void Evaluate()
        {
            #region Evaluate helper/utility class method

            // All three of ClassName, Namespace and AssemblyName must be set to call a helper
            // method; otherwise the expression is evaluated.
            if (!string.IsNullOrEmpty(ClassName) && !string.IsNullOrEmpty(Namespace) && !string.IsNullOrEmpty(AssemblyName))
            {
                // The target variable must exist, or the name lookup returns null and this throws;
                // the variable's type check then applies to the result.
                Expression.Variables[VariableName].Value = InvokeUtilityMethod();
            }
            else
            {
                // Variables are substituted into the text first, so the evaluator only sees
                // literal values.
                var result = ExpressionEval.Evaluate(Expression.Variables.Substitute(Expression.TheExpression));
                Expression.Variables[VariableName].Value = result.ToString();
            }

            #endregion
        }

        /// <summary>
        /// This method returns the value returned by the utilty class method
        /// </summary>
        /// <returns>Returns the value in string format returned by the utilty class method </returns>
        /// <exception cref="Exception">If the method was not found because of the name of the method or the parameters array does not have the correct number of arguments</exception>
        public string InvokeUtilityMethod()
        {
            string methodName = string.Empty;

            if (!string.IsNullOrEmpty(Expression.TheExpression))
            {
                // The method name is the text before the first "(", e.g. "Add(@a,@b)" gives "Add".
                methodName = Expression.Variables.Substitute(Expression.TheExpression).Split('(')[0];
            }
            else
            {
                throw new Exception(@"Expression has not been set for assignment");
            }

            // The assembly is resolved relative to the current working directory, not to the
            // application folder.
            string baseDirectory = Path.GetFullPath(".");
            string basePrefix = baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? baseDirectory
                : baseDirectory + Path.DirectorySeparatorChar;
            string assemblyPath = Path.GetFullPath(Path.Combine(baseDirectory, AssemblyName + ".dll"));
            // Names that resolve outside the working directory, such as those using "..", are
            // refused.
            if (!assemblyPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Assembly name is not valid for assignment: " + AssemblyName);
            }

            var loadFrom = Assembly.LoadFrom(assemblyPath);
            Type[] types = loadFrom.GetTypes();
            Type type = null;

            foreach (Type t in types)
            {
                // Matches on the exact full type name Namespace.ClassName; if none matches, type
                // stays null.
                if (t.FullName == Namespace + "." + ClassName)
                {
                    type = t;
                    break;
                }
            }

            var methods = type.GetMethods(BindingFlags.Static | BindingFlags.Public);
            // Arguments are taken from the original expression, not the substituted one, so they
            // remain variable names to look up.
            object[] parameters = Expression.Variables.ExtractVariablesValue(Expression.TheExpression);
            MethodInfo methodToInvoke = null;
            foreach (MethodInfo method in methods)
            {
                // Overloads are told apart only by name and parameter count; the first match wins.
                if (method.Name == methodName && method.GetParameters().Length == parameters.Length)
                {
                    methodToInvoke = method;
                    break;
                }
            }

            object result = null;

            if (methodToInvoke != null)
            {
                // For a static method the first argument of Invoke is ignored.
                result = methodToInvoke.Invoke(methodToInvoke, parameters);
            }
            else
            {
                throw new Exception("The method was not found because of the name of the method or the parameters array does not have the correct number of arguments");
            }

            // A null return from the method throws here.
            return result.ToString();
        }

        /// <summary>
        /// Performs a call to ExpressionEval.Evaluate to validate the expression
        /// </summary>
        public void Validate()
        {
            // ignore a run time validation of this assignment
            if (!Expression.TheExpression.Contains("$Sleep")) ExpressionEval.Evaluate(Expression.Variables.Substitute(Expression.TheExpression));
        }


        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return VariableName + ":=" + Expression.ToString();
        }
    }
}
