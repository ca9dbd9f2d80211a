/*
 * Forwards custom log messages from the scan tool to one registered callback. A single shared
 * LogCustomBuilder subscribes to the scan tool's command event and hands each LogCustom payload,
 * as a byte list, to the delegate set by SetCallBack. LogCustomEventArgs wraps such a byte list
 * for event handlers.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer;

namespace Brinetra.ThreeG.OmiScanRuntime.H8Handler
{
	internal class LogCustomBuilder : ICommunications, IScanMSGBuilder
	{
		private static readonly LogCustomBuilder _instance;
		private LogCustomDelegate _callBack;
		private ScanToolComms _scanTool;

		static LogCustomBuilder()
		{
			_instance = new LogCustomBuilder();
		}

		public static LogCustomBuilder Instance
		{
			get
			{
				return _instance;
			}
		}
		public void Reset()
		{
		}

		public void Subscribe(ScanToolComms scanTool)
		{
			_scanTool = scanTool;
			_scanTool._scanToolCommandReceived += _scanTool__scanToolCommandReceived;
		}

		public void Unsubscribe()
		{
			if (_scanTool != null)
			{
				_scanTool._scanToolCommandReceived -= _scanTool__scanToolCommandReceived;
			}
		}

		public void StreamingPlayback(bool bPlayingBackStream) 
		{ 
		}

		public void SetCallBack(LogCustomDelegate callBack)
		{
			_callBack = callBack;
		}

		#region Event handlers
		private void _scanTool__scanToolCommandReceived(object obj, STCReceivedEventArgs e)
		{
			ScanToolSubCommand subCommand = e.Command.Command;
			switch (subCommand)
			{
				case ScanToolSubCommand.LogCustom:
					{                        
						// The cast uses as, so a payload of another type reaches the callback as
						// null; SetCallBack must be called before the first LogCustom message
						// arrives.
						var logMsg = e.Command.Payload as List<byte>;
						_callBack(logMsg);
					}
					break;
				default:
					break;
			}
		}
		#endregion
	}

	public class LogCustomEventArgs : EventArgs
	{
		public LogCustomEventArgs(List<byte> logMessage)
		{
			LogMessage = logMessage;
		}

		public List<byte> LogMessage { get; set; }
	}
}
