using System;
using System.Text;
using System.Xml.Serialization;

namespace Brinetra.ThreeG.Runtime.AppLayer.GuidedRoutine.GuidedRoutineFramework.Nodes
{
	/// <summary>
	/// BlinkCodeFormNode provides a Node type to support Instruction
	/// based communication to the VM.
	/// 
	/// BlinkCodeFormNode provides flow of control for design purposes.
	/// <list type="bullet">
	/// <item>
	/// The Success attribute defines the transition to use after successding out the node.
	/// </item>
	/// <item>
	/// The Fail attribute defines the transition to use after failing out the node.
	/// </item>
	/// <item>
	/// The Timeout attribute defines the transition to use after timing out on the node.
	/// </item>
	/// </list>
	/// </summary>
	/// <remarks>
	/// The transitions leaving the BlinkCodeFormNode when the Exit Code is exectued are controlled by the
	/// Success, Fail and Timeout attributes of the node.
	/// </remarks>
	[XmlType()]
	public class BlinkCodeFormNode : FormNode 
	{	

		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="BlinkCodeFormNode"/> class.
		/// </summary>
		public BlinkCodeFormNode() 
		{
		}

		#endregion Constructors 


		#region Methods (2) 

		/// <summary>
		/// Creates the user control.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <returns></returns>
		public override IFormControl CreateUserControl(string title)
		{
			// The control name must match the registered blink code form control.
			IFormControl control = CreateFormControl("BlinkCodeFormControl");
			control.InitialiseControl(this, title);
			return control;
		}

		/// <summary>
		/// Clones the node.
		/// </summary>
		/// <param name="selectedNode">The selected node.</param>
		/// <param name="newNode">The new node.</param>
		/// <returns></returns>
		public override Node CloneNode(Node selectedNode, Node newNode)
		{
			BlinkCodeFormNode sn = selectedNode as BlinkCodeFormNode;
			BlinkCodeFormNode nn = newNode as BlinkCodeFormNode;

			// need to clone the current nodes base class.
			nn = base.CloneNode(sn, nn) as BlinkCodeFormNode;

			return nn;
		}

		/// <summary>
		/// This method will validate the node against a predefined set of validation criteria
		/// in order to ensure that the state of the node is correct prior to validation.
		/// </summary>
		public override void Validate()
		{
			// Nothing is appended, so the only failures come from base validation, rethrown with
			// the node name.
			StringBuilder errorString = new StringBuilder();
			try
			{
				base.Validate();

				if (errorString.Length > 0)
				{
					throw new Exception(errorString.ToString());
				}
			}
			catch (Exception actualException)
			{

				if (actualException.Message != errorString.ToString())
				{
					throw new Exception(String.Format("Error {0}:{1} ", NodeName, actualException.Message) + errorString.ToString());
				}
				else
				{
					throw new Exception(String.Format("Error {0}:{1} ", NodeName, actualException.Message));
				}
			}
		}

		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override String ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// Clone functionality for creating copies of the current instance.
		/// Returns a new instance of the Node in a generic format.
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Cloning into a new BlinkCodeFormNode keeps the derived type through the base
			// CloneNode.
			return CloneNode(this, new BlinkCodeFormNode());
		}

		#endregion Methods 
	}
}
