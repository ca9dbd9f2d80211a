using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
    /// <summary>
    /// Runs a special application: the public static method MethodName of ClassName in DLLName.dll
    /// (beside the program), given the routine's variables when it takes one parameter. A throw or
    /// a false return sets @ErrorOccurred.
    /// </summary>
    [XmlType]
    public class SpecialAppsNode : InfoFormNode
    {
        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        public string DLLName { get; set; }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        public string ClassName { get; set; }

        [XmlAttribute]
        [Category("FormInfo (b) Comms")]
        public string MethodName { get; set; }

        public void DoSpecialApps()
        {
            bool failed;
            try
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DLLName + ".dll"));
                MethodInfo method = assembly.GetType(ClassName, true).GetMethod(MethodName, BindingFlags.Public | BindingFlags.Static);
                object[] parameters = method.GetParameters().Length == 1 ? new object[] { Parent.Variables } : new object[0];
                object result = method.Invoke(null, parameters);
                failed = result is bool && !(bool)result;
            }
            catch (Exception e)
            {
                LoggerSingleton.Instance.InfoFormat("Special application {0} failed: {1}", MethodName, e.Message);
                failed = true;
            }
            Parent.Variables["@ErrorOccurred"].Value = failed.ToString();
        }
    }
}
