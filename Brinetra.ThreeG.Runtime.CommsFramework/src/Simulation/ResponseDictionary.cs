using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Utilities;
using System.Xml;


namespace Brinetra.ThreeG.Runtime.CommsFramework.Simulation
{
	/// <summary>
	/// Dictionary of simulated responses keyed by request.
	/// </summary>
	public class ResponseDictionary
	{
		Dictionary<string, SimResponses> respDictionary;
        private string _ECUAddress;
		/// <summary>
		/// Initialize instance of ResponseDictionary class
		/// </summary>
		public ResponseDictionary(string XMLPath)
		{
			respDictionary = new Dictionary<string, SimResponses>();
			parseXML_File(XMLPath);
		}
		
		/// <summary>
		/// Add response for specified request
		/// </summary>
		public void Add(string request, Message response, SimResponses.ResponseType type, int msDelay)
		{
			// A second response for an existing request is appended, and the type passed in is
			// ignored.
			if(respDictionary.ContainsKey(request))
			{
				respDictionary[request].AddMessage(msDelay, response);
			}
			else
			{
			     SimResponses resp = new SimResponses(type, response, msDelay);
				 respDictionary.Add(request, resp);
			}
		}
        /// <summary>
        /// Property to return ECUAddress eg. '$30'
        /// </summary>
        public string ECUAddress
        {
            get
            {
                return _ECUAddress;
            }
        }

		/// <summary>
		/// Return whether dictionary contains given key
		/// </summary>
		public bool ContainsKey(string request)
		{
			return respDictionary.ContainsKey(request);
		}

		/// <summary>
		/// Return internal dictionary
		/// </summary>
        public Dictionary<string, SimResponses> RespDictionary
		{
			get
			{
				return respDictionary;
			}
		}

		/// <summary>
		/// Return response for specified request
		///
		/// Automatically progresses to next response if more than one 
		/// </summary>
		public SimResponses this[string key]
		{
			get
			{
				if(respDictionary.ContainsKey(key))
				{
					if (respDictionary[key].Type == SimResponses.ResponseType.RespTypeSingle)
					{
                        List<Message> msgs = respDictionary[key].TxMessages;
					}
					else
					{
                        // Takes the current index, then advances it; with three messages the
                        // indices run 0, 1, 2, 0.
                        int mindex = respDictionary[key].MsgIndex++;

						//progress index and reset at end of list
						if (respDictionary[key].MsgIndex == respDictionary[key].TxMessages.Count)
							respDictionary[key].MsgIndex = 0;

					    List<TimedMessage> timedMsgList = new List<TimedMessage>();
					    timedMsgList.Add(respDictionary[key][mindex]);

					}
				}
				else
					throw new Exception("Key not found in Response Dictionary: " + key);

				// Returns the whole SimResponses entry, not the single message picked above;
				// callers see the index already advanced.
				return respDictionary[key];
			}
		}

		/// <summary>
		/// return number of entries in dictionary
		/// </summary>
		public int Count
		{
			get
			{
				return respDictionary.Count;
			}
		}

		/// <summary>
		/// clear contents
		/// </summary>
		private void Clear()
		{
			respDictionary.Clear();
		}

		/// <summary>
		/// Parse response file into dictionary
		/// </summary>
		private void parseXML_File(string XMLPath)
		{
			XmlTextReader reader = null;
			try
			{
				reader = new XmlTextReader(XMLPath);
				// With no resolver, external entities and DTDs referenced by the file are not
				// fetched.
				reader.XmlResolver = null;
				//decl bools
				bool isResponseNode=false;
				bool isRxTxDataNode=false;
				bool isEcuDetailsNode=false;
                bool isAddResponse = true; //default add

				//decl keys
				string keyRxString="";
				string keyTxString="";
				string keyRxArray="";
				

				//decl resp
				string respTxString="";

				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element: // The node is an element.
							if(reader.Name == "Response")
							{
								isResponseNode=true;
								// Each Response starts in single-key mode; an RxTxData child later
								// switches it to per-pair entries.
								isAddResponse=true; //default add
							}
							if(reader.Name=="Key")
							{
								// Key attributes are read by context: a Key directly under
								// Response, one inside RxTxData, or one inside EcuDetails.
								if(isResponseNode && !isRxTxDataNode && !isEcuDetailsNode)
								{
									//get request string
									if(reader.GetAttribute("RxSID") != null)
										keyRxString=testForHex(reader.GetAttribute("RxSID"));
									if(reader.GetAttribute("TxSID") != null)
										keyTxString=testForHex(reader.GetAttribute("TxSID"));

									//get response string
									if(reader.GetAttribute("Data") != null && reader.GetAttribute("Data") != "" && reader.GetAttribute("Data") != " ")
									{
										respTxString=reader.GetAttribute("Data");
										isAddResponse=true;
									}
								}
								else if(isRxTxDataNode)
								{
									if(reader.GetAttribute("Rx") != null)
										keyRxArray += reader.GetAttribute("Rx");
									if(reader.GetAttribute("Tx") != null)
										respTxString += reader.GetAttribute("Tx");

								}
								else if(isEcuDetailsNode)
								{
									//read ECU Addr
									if(reader.GetAttribute("ECUAddr") != null)
										_ECUAddress = reader.GetAttribute("ECUAddr");
								}
						
							}

							if(reader.Name == "RxTxData" && isResponseNode)
							{
								isRxTxDataNode = true;
								// Once RxTxData is seen, the closing Response adds nothing; the
								// entry is added when RxTxData closes instead.
								isAddResponse=false;
							}

							if(reader.Name == "EcuDetails")
							{
								isEcuDetailsNode=true;	
							}

							break;

						case XmlNodeType.EndElement: // The node is the end of an element.
							if(reader.Name == "Response")
							{
								if(isAddResponse)
								{
									// Dictionary.Add throws on a duplicate request key, which
									// surfaces as a "Problem with Sim file" error.
									SimResponses simResp = string2Response(keyTxString, respTxString);
									respDictionary.Add(keyRxString, simResp);
									respTxString="";
								}

								//reset
								isResponseNode=false; //End of Response Node
								isAddResponse=false;
							}
							else if(reader.Name == "RxTxData")
							{
								isRxTxDataNode=false; //End of RxTxData Node
								if(!isAddResponse)
								{
									SimResponses simResp = string2Response(keyTxString, respTxString);
									// Key is the request SID plus the collected Rx bytes, for
									// example "22" and "F1 90" give "22 F1 90"; with no Rx data
									// the trailing space is trimmed.
									string key = keyRxString + " " + keyRxArray;
									key = key.Trim();
									respDictionary.Add(key, simResp);
									respTxString="";
									// Reset the collected data so the next RxTxData block starts
									// empty; keyRxString and keyTxString carry over.
									keyRxArray="";
								}
							}

							if(reader.Name == "EcuDetails")
								isEcuDetailsNode=false;

							break;
					}
				}
		
				reader.Close();
			}
			catch(Exception ex)
			{
				// Close the reader before rethrowing so the file is not left open; the original
				// error is kept as the inner exception.
				if(reader != null)
					reader.Close();
				throw new Exception("Problem with Sim file: " + XMLPath, ex);
			}
		}

		/// <summary>
		/// Strip any leading '0', 'x' or 'X' characters from the value
		/// </summary>
		private static string testForHex(string testValue)
		{
			// The condition is true for every value, since no string starts with both 'x' and 'X',
			// so leading '0', 'x' and 'X' characters are always stripped; "0x22" becomes "22", and
			// "00" becomes empty.
			if(testValue.IndexOf('x') != 0 || testValue.IndexOf('X') != 0)
			{
				testValue = testValue.TrimStart('0','x','X');
			}
			return testValue;
		}

		private static SimResponses string2Response(string TxSID, string TxData)
		{
			// Response text is the Tx SID and data joined by a space, trimmed if either is empty.
			string msg = TxSID.Trim() + " " +  TxData.Trim();
			msg = msg.Trim();
			Message testMsg = new Message(msg);
			// File entries are always cyclic with no delay.
			return new SimResponses(SimResponses.ResponseType.RespTypeCyclic, testMsg, 0);
		}
	}

}
