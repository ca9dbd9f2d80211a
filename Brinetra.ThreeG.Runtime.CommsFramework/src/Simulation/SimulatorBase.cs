/*
 * Simulates an ECU by mapping request strings to canned response strings. At construction it loads
 * them from Simulation.xml into the ordered _requestResponses list, and the fixed tables below
 * register more through the same AddResponse and AddCyclicResponse helpers. GetResponseMsg
 * collects every registered entry that equals the incoming request under SimRequest's == operator
 * and whose condition guard passes, then builds a Message from the last non-empty response string
 * among them. Guards and state changes share the one _conditionValues dictionary, so a request
 * whose response carries a new condition value can change which entries later requests select.
 * Registration order matters because matches are visited in list order and later ones overwrite
 * earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Brinetra.ThreeG.DataTypes;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Simulation
{
    /// <summary> 
    /// Simulator Base class 
    /// </summary>
    internal class SimulatorBase
    {
        #region Properties
        /// <summary>
        /// Gets or sets the Protocol
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// Gets or sets the PhysicalLayer
        /// </summary>
        public string PhysicalLayer { get; set; }

        /// <summary>
        /// Gets or sets the EcuMnemonic
        /// </summary>
        public string EcuMnemonic { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the protocol used by the simulator has wrapped requests/responses
        /// </summary>
        public bool HasWrappedRequests { get; set; }
        #endregion

        #region Private Fields
        /// <summary>
        /// _requestResponses
        /// </summary>
        private List<SimRequest> _requestResponses;

        /// <summary>
        /// Gets or sets condition values
        /// </summary>
        private Dictionary<string, string> _conditionValues;
        #endregion
        /// <summary>
        /// SimulatorBase constructor
        /// </summary>
        public SimulatorBase()
        {
            // Both collections must exist before the XML load below, since AddXMLRequestResponses
            // appends to _requestResponses. The condition dictionary starts empty, so an entry
            // with both a condition name and a guard value is filtered out until some selected
            // response sets that name.
            _requestResponses = new List<SimRequest>();
            _conditionValues = new Dictionary<string, string>();
            // The path is relative, so XElement.Load resolves it against the process's current
            // directory; a missing or malformed file throws from here and the simulator is never
            // constructed.
            AddXMLRequestResponses("Simulation.xml");
        }

        /// <summary>
        /// Registers an entry with no guard and no state change by passing null for both condition
        /// strings through to SimRequest; GetResponseMsg treats a null or empty ConditionName or
        /// ConditionValue as no guard.
        /// </summary>
        private void AddResponse(string request, List<string> responses)
        {
            AddResponse(request, responses, null, null);
        }

        /// <summary>
        /// Guarded entry: GetResponseMsg selects it only when _conditionValues holds conditionValue
        /// under conditionName, or when either string is null or empty. The response is built
        /// without condition data, so selecting this entry never changes _conditionValues.
        /// </summary>
        private void AddResponse(string request, List<string> responses, String conditionName, String conditionValue)
        {
            SimRequest simReq = new SimRequest(request, conditionName, conditionValue);
            simReq.Response = new SimResponse(responses);
            _requestResponses.Add(simReq);
        }

        /// <summary>
        /// Like the guarded overload, but the SimResponse also receives conditionName and
        /// conditionNewValue, and GetResponseMsg writes a selected response's non-empty
        /// ConditionName and NewConditionValue into _conditionValues. Passing an empty
        /// conditionValue leaves the entry unguarded while still letting it set state, which is how
        /// the LIVEDATA write requests in the fixed tables below are registered.
        /// </summary>
        private void AddResponse(string request, List<string> responses, String conditionName, String conditionValue, String conditionNewValue)
        {
            SimRequest simReq = new SimRequest(request, conditionName, conditionValue);
            simReq.Response = new SimResponse(responses, conditionName, conditionNewValue);
            _requestResponses.Add(simReq);
        }

        /// <summary>
        /// Cyclic counterpart of the unguarded overload; the only difference is that the response
        /// is a SimCyclicResponse, whose GetResponseString decides how msgIndex picks among the
        /// strings.
        /// </summary>
        private void AddCyclicResponse(string request, List<string> responses)
        {
            AddCyclicResponse(request, responses, null, null);
        }

        /// <summary>
        /// Guarded cyclic entry with no state change, mirroring the four-argument AddResponse.
        /// </summary>
        private void AddCyclicResponse(string request, List<string> responses, String conditionName, String conditionValue)
        {
            SimRequest simReq = new SimRequest(request, conditionName, conditionValue);
            simReq.Response = new SimCyclicResponse(responses);
            _requestResponses.Add(simReq);
        }

        /// <summary>
        /// Guarded cyclic entry that also sets _conditionValues when selected, mirroring the
        /// five-argument AddResponse.
        /// </summary>
        private void AddCyclicResponse(string request, List<string> responses, String conditionName, String conditionValue, String conditionNewValue)
        {
            SimRequest simReq = new SimRequest(request, conditionName, conditionValue);
            simReq.Response = new SimCyclicResponse(responses, conditionName, conditionNewValue);
            _requestResponses.Add(simReq);
        }

        /// <summary>
        /// Reads the optional root attributes haswrappedrequests and ecumnemonic, then one
        /// responselist element whose response children each become a SimRequest appended in
        /// document order. The root needs a responselist, and each response needs a requestmessage
        /// and a responsemessagelist element; if one is missing, the member access that follows
        /// throws NullReferenceException.
        /// </summary>
        private void AddXMLRequestResponses(string filename)
        {
            XElement xmlRoot = XElement.Load(filename);
            XAttribute hasWrappedRequestsAttribute = xmlRoot.Attribute("haswrappedrequests");
            if (hasWrappedRequestsAttribute != null)
            {
                // Convert.ToBoolean accepts only true or false, case-insensitive and trimmed; any
                // other text throws FormatException and aborts construction. Without the attribute
                // the property keeps its default of false.
                HasWrappedRequests = Convert.ToBoolean(hasWrappedRequestsAttribute.Value);
            }

            XAttribute ecuMnemonicAttribute = xmlRoot.Attribute("ecumnemonic");
            if (ecuMnemonicAttribute != null)
            {
                EcuMnemonic = ecuMnemonicAttribute.Value;
            }

            XElement xmlResponseList = xmlRoot.Element("responselist");

            // get protocol attribute
            XAttribute protocolAttr = xmlResponseList.Attribute("protocol");
            // An empty attribute is treated like an absent one, leaving Protocol at its previous
            // value, which is null on a fresh instance.
            if (protocolAttr != null && !string.IsNullOrEmpty(protocolAttr.Value))
            {
                Protocol = protocolAttr.Value;
            }
            
            // get physical layer attribute
            XAttribute physicalLayerAttr = xmlResponseList.Attribute("physicallayer");
            if (physicalLayerAttr != null && !string.IsNullOrEmpty(physicalLayerAttr.Value))
            {
                PhysicalLayer = physicalLayerAttr.Value;
            }

            IEnumerable<XElement> responses = xmlResponseList.Elements("response");
            foreach (XElement response in responses)
            {
                XAttribute mnemonicAttribute = response.Attribute("mnemonic");
                // Entries without a mnemonic attribute get an empty string, which GetResponseMsg
                // treats as matching whatever ECU mnemonic the caller passes.
                string mnemonic = string.Empty;
                if (mnemonicAttribute != null)
                {
                    mnemonic = mnemonicAttribute.Value;
                }

                // Value joins all descendant text of requestmessage, and no trimming happens here;
                // the string goes to SimRequest exactly as written in the file.
                string reqMsg = response.Element("requestmessage").Value;

                XElement xmlResponseMsgList = response.Element("responsemessagelist");
                XAttribute responsesTypeAttr = xmlResponseMsgList.Attribute("type");
                // Only the exact, case-sensitive value cyclic changes the branch below; multi and
                // any other text produce a plain SimResponse.
                string responsesType = "multi"; // multi is the default value
                if (responsesTypeAttr != null)
                {
                    responsesType = responsesTypeAttr.Value;
                }

                // get list of response messages
                List<string> respMsgList = new List<string>();
                // An empty responsemessagelist yields an empty list, and the entry is still
                // registered.
                IEnumerable<XElement> respMsgListCollection = xmlResponseMsgList.Elements("responsemessage");
                foreach (XElement respMsg in respMsgListCollection)
                {
                    respMsgList.Add(respMsg.Value);
                }

                XElement xmlCondition = response.Element("condition");
                // Empty strings, not null, stand for an absent condition here; GetResponseMsg's
                // IsNullOrEmpty checks treat both the same way.
                String condName = "", condValue = "", condNewValue = "";
                if (xmlCondition != null)
                {
                    XAttribute nameAttr = xmlCondition.Attribute("name");
                    if (nameAttr != null && !string.IsNullOrEmpty(nameAttr.Value))
                    {
                        condName = nameAttr.Value;
                    }

                    // With a name but no guardvalue the entry matches whatever the state holds;
                    // with a name and a newvalue it writes that value when selected. Example: name
                    // LIVEDATA, empty guardvalue and newvalue OilTemp make the entry always
                    // eligible, and each selection sets LIVEDATA to OilTemp.
                    XAttribute guardValueAttr = xmlCondition.Attribute("guardvalue");
                    if (guardValueAttr != null && !string.IsNullOrEmpty(guardValueAttr.Value))
                    {
                        condValue = guardValueAttr.Value;
                    }

                    XAttribute newValueAttr = xmlCondition.Attribute("newvalue");
                    if (newValueAttr != null && !string.IsNullOrEmpty(newValueAttr.Value))
                    {
                        condNewValue = newValueAttr.Value;
                    }
                }

                // The guard pair goes on the request and the name and new value go on the
                // response, because GetResponseMsg reads the guard from SimRequest and the update
                // from its Response.
                SimRequest simReq = new SimRequest(reqMsg, condName, condValue);

                SimResponse simResp;
                if (responsesType == "cyclic")
                {
                    simResp = new SimCyclicResponse(respMsgList, condName, condNewValue);
                }
                else
                {
                    simResp = new SimResponse(respMsgList, condName, condNewValue);
                }

                simReq.Response = simResp;
                // Only this loader sets Mnemonic; GetResponseMsg uses it to restrict an entry to
                // the ECU whose mnemonic the caller passes.
                simReq.Mnemonic = mnemonic;
                // Appending keeps file order. When two entries in the file share a request and
                // both pass their guards and yield strings, GetResponseMsg returns the one that
                // comes later in the file.
                _requestResponses.Add(simReq);
            }
        }

        /// <summary>
        /// Fixed table of unguarded entries, each tying one request string to one or more response
        /// strings.
        /// </summary>
        private void AddGolf2006CentralElectricsECURequestResponses()
        {
            AddResponse("10 89", new List<string>{
                    "00 00 03 00 00 02 50 89"}
                );
            
            // One entry carrying five response strings; which one a call returns depends on the
            // msgIndex passed to GetResponseMsg and on how SimResponse.GetResponseString uses it.
            AddResponse("1A 9B", new List<string>{
                    "00 00 03 00 80 30 5A 9B 33 43 30 39 33 37 30 34 39 44 20 20 B1 30 30 32 10 00 00 00 54 00 03 38 00 2E 42 6F 72 64 6E 65 74 7A 2D 53 47 20 20 20 20 20 48 33 37 20",
                    "00 00 03 00 80 01 5A", 
                    "00 00 03 00 80 30 5A 9B 31 4B 32 39 35 35 31 31 39 43 20 20 B0 34 30 32 21 00 F7 D5 54 00 03 38 00 2E 57 69 73 63 68 65 72 20 56 57 33 35 30 20 20 30 31 33 20 20",
                    "00 00 03 00 80 01 5A",
                    "00 00 03 00 00 30 5A 9B 31 4B 30 39 35 35 35 35 39 54 20 20 B1 31 31 30 22 03 30 25 54 00 03 38 00 2E 52 65 67 65 6E 4C 69 63 68 74 53 65 6E 73 20 30 31 31 20 20"}
                );

            AddResponse("22 F1 87", new List<string>{
                    "00 00 03 00 00 03 7F 22 11"}
                );

            AddResponse("18 00 FF 00", new List<string>{
                    "00 00 03 00 00 03 7F 18 31"}
                );

            AddResponse("18 02 FF 00", new List<string>{
                    "00 00 03 00 80 02 58 01",
                    "00 00 03 00 80 01 58",
                    "00 00 03 00 80 01 58",
                    "00 00 03 00 80 04 58 05 36 24",
                    "00 00 03 00 80 01 58", 
                    "00 00 03 00 00 01 58"}
                );

            AddResponse("14 FF 00", new List<string>{
                    "00 00 03 00 80 03 7F 14 78",
                    "00 00 03 00 80 03 7F 14 78",
                    "00 00 03 00 80 03 7F 14 78",
                    "00 00 03 00 80 03 7F 14 78",
                    "00 00 03 00 00 03 54 FF 00"}
                );            
        }

        /// <summary>
        /// Fixed table of unguarded entries; several requests list two response strings, and
        /// GetResponseString chooses between them by msgIndex.
        /// </summary>
        private void AddLotusEOBDISO15765ECURequestResponses()
        {
            AddResponse("01 00", new List<string>{
                    "00 00 07 E8 41 00 FE 3F B8 13",
                    "00 00 07 E9 41 00 C0 00 00 13"}
                );

            AddResponse("01 20", new List<string>{
                    "00 00 07 E9 41 20 00 00 00 01",
                    "00 00 07 E8 41 20 80 07 A0 01"}
                );

            AddResponse("01 40", new List<string>{
                    "00 00 07 E8 41 40 FA D0 00 00", 
                    "00 00 07 E9 41 40 40 00 00 00"}
            );

            AddResponse("02 00 00", new List<string>{
                    "00 00 07 E8 42 00 00 7E 3F 80 03"}
                );

            AddResponse("02 20 00", new List<string>{
                    "00 00 07 E8 42 20 00 00 06 20 01"}
                );

            AddResponse("02 40 00", new List<string>{
                    "00 00 07 E8 42 40 00 7A D0 00 00"}
                );

            AddResponse("06 00", new List<string>{
                    "00 00 07 E8 46 00 C0 00 00 01"}
                );

            AddResponse("06 20", new List<string>{
                    "00 00 07 E8 46 20 80 00 08 01"}
                );

            AddResponse("06 40", new List<string>{
                    "00 00 07 E8 46 40 00 00 00 01"}
                );

            AddResponse("06 60", new List<string>{
                    "00 00 07 E8 46 60 00 00 00 01"}
                );
            
            AddResponse("06 80", new List<string>{
                    "00 00 07 E8 46 80 80 00 00 01"}
                );

            AddResponse("06 A0", new List<string>{
                    "00 00 07 E8 46 A0 F8 00 00 00"}
                );

            AddResponse("08 00", new List<string>{
                    "00 00 07 E8 48 00 80 00 00 00"}
                );

            AddResponse("08 01", new List<string>{
                    "00 00 07 E8 48 01"}
                );

            AddResponse("09 00", new List<string>{
                    "00 00 07 E9 49 00 14 40 00 00",
                    "00 00 07 E8 49 00 55 40 00 00"}
                );

            AddResponse("09 02", new List<string>{
                    "00 00 07 E9 49 00 14 40 00 00",
                    "00 00 07 E8 49 02 01 53 43 43 4C 4A 43 52 41 31 44 48 43 31 31 31 31 32"}
                );

            AddResponse("09 04", new List<string>{
                    "00 00 07 E8 49 04 01 44 31 32 30 45 30 31 36 33 20 20 20 20 20 20 20",
                    "00 00 07 E9 49 04 01 42 31 33 32 46 30 32 35 30 20 20 20 20 20 20 20"}
                );

            AddResponse("09 06", new List<string>{
                    "00 00 07 E8 49 06 01 00 00 BC E7",
                    "00 00 07 E9 49 06 01 00 00 7B 5A"}
                );

            AddResponse("09 08", new List<string>{
                    "00 00 07 DF 09 08",
                    "00 00 07 E8 49 08 14 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00"}
                );

            AddResponse("09 0A", new List<string>{
                    "00 00 07 E8 49 0A 01 45 43 4D 00 2D 45 6E 67 69 6E 65 43 6F 6E 74 72 6F 6C 00 00",
                    "00 00 07 E9 49 0A 01 54 43 4D 00 2D 54 72 61 6E 73 6D 69 73 43 74 72 6C 00 00 00"}
                );
        }

        /// <summary>
        /// Fixed table that mixes plain entries with a small state machine on the LIVEDATA
        /// condition: the 2C write requests set the condition, and the 22 F3 01 read entries are
        /// guarded on it.
        /// </summary>
        private void AddIXVIVAN5F11EMSUDSMSD85ECURequestResponses()
        {
            AddResponse("22 F1 50", new List<string>{
                    "00 00 06 12 F1 62 F1 50 0F 10 90"}
                );

            AddResponse("22 F1 8B", new List<string>{
                    "00 00 06 12 F1 62 F1 8B 10 04 09"}
                );

            AddResponse("22 F1 8C", new List<string>{
                    "00 00 06 12 F1 62 F1 8C 30 30 33 30 31 39 32 37 34 37"}
            );

            AddResponse("22 37 FE", new List<string>{
                    "00 00 06 12 F1 62 37 FE 43 37 33 32 32 31 30"}
            );

            // Selected only while LIVEDATA holds CoolantTemp; the empty new value means selecting
            // it leaves the state unchanged.
            AddResponse("22 F3 01", new List<string>{
                    "00 00 06 12 F1 62 F3 01 BA 00 00 00"}, "LIVEDATA", "CoolantTemp", ""
            );

            AddResponse("22 F3 01", new List<string>{
                    "00 00 06 12 F1 62 F3 01 03 84 00 00"}, "LIVEDATA", "OilTemp", ""
            );

            // Until a write request has set LIVEDATA, none of these three guarded entries passes,
            // and only the unguarded 22 F3 01 entry below is eligible.
            AddResponse("22 F3 01", new List<string>{
                    "00 00 06 12 F1 62 F3 01 17 00 00 00"}, "LIVEDATA", "EngineSpeed", ""
            );

            //to be placed at the end of a list
            AddResponse("22 F3 01", new List<string>{
                    "00 00 06 12 F1 62 F3 01 00 00 00 00"}
            );

            AddResponse("1A 80", new List<string>{
                    "00 00 06 12 F1 7F 1A 11"}
            );
                        
            AddResponse("19 02 0C", new List<string>{
                    "00 00 06 12 F1 59 02 7F 10 25 01 6D 10 26 10 2C"}
            );

            AddResponse("2C 03 F3 01", new List<string>{
                    "00 00 06 12 F1 6C 03 F3 01 00 00"}
            );

            AddResponse("2C 01 F3 01 48 1A 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 48 1B 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 4A 2E 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("22 40 00", new List<string>{
                    "00 00 06 12 F1 62 40 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00"}
            );

            // The empty guard value makes this entry match its request whatever the state is, and
            // selecting it sets LIVEDATA to CoolantTemp. Example: sending this request and then 22
            // F3 01 makes the CoolantTemp-guarded read entry eligible, while the OilTemp and
            // EngineSpeed ones are filtered out.
            AddResponse("2C 01 F3 01 43 00 01 01", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}, "LIVEDATA", "", "CoolantTemp"
            );

            // Sets LIVEDATA to OilTemp, which switches the eligible guarded read to the OilTemp
            // entry; the dictionary keeps one value per name, so the previous value is
            // overwritten.
            AddResponse("2C 01 F3 01 44 02 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}, "LIVEDATA", "", "OilTemp"
            );

            // Sets LIVEDATA to EngineSpeed in the same way.
            AddResponse("2C 01 F3 01 58 11 01 01", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}, "LIVEDATA", "", "EngineSpeed"
            );

            //at the end to be returned if the LIVEDATA condition is not yet valid
            AddResponse("2C 01 F3 01 42 00 01 01", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 48 0F 01 01", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 48 16 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 48 19 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 42 02 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 48 18 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 48 14 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 48 17 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 44 0F 01 01", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 48 21 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 48 20 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("22 40 07", new List<string>{
                    "00 00 06 12 F1 62 40 07 00 00 00 00"}
            );

            AddResponse("2C 01 F3 01 4A 14 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 4A 12 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 4A 13 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("2C 01 F3 01 4A 11 01 02", new List<string>{
                    "00 00 06 12 F1 6C 01 F3 01"}
            );

            AddResponse("22 40 03", new List<string>{
                    "00 00 06 12 F1 62 40 03 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00"}
            );

            AddResponse("22 40 02", new List<string>{
                    "00 00 06 12 F1 62 40 02 00 00 00"}
            );

            AddResponse("2F 60 DA 03 FF E8 0A", new List<string>{
                    "00 00 06 12 F1 6F 60 DA 03"}
            );

            AddResponse("2F 60 DA 00", new List<string>{
                    "00 00 06 12 F1 6F 60 DA 00"}
            );

            AddResponse("2F 60 C1 03 FF 00 0A", new List<string>{
                    "00 00 06 12 F1 6F 60 C1 03"}
            );

            AddResponse("2F 60 C1 00", new List<string>{
                    "00 00 06 12 F1 6F 60 C1 00"}
            );

            AddResponse("2F 60 D8 03 FF E6 0A", new List<string>{
                    "00 00 06 12 F1 6F 60 D8 03"}
            );

            AddResponse("2F 60 D8 00", new List<string>{
                    "00 00 06 12 F1 6F 60 D8 00"}
            );

            AddResponse("31 01 F0 25 01", new List<string>{
                    "00 00 06 12 F1 71 01 F0 25"}
            );

            AddResponse("31 02 F0 25 00", new List<string>{
                    "00 00 06 12 F1 71 02 F0 25"}
            );

            AddResponse("31 01 F0 25 80", new List<string>{
                    "00 00 06 12 F1 71 01 F0 25"}
            );

            AddResponse("31 01 F0 25 20", new List<string>{
                    "00 00 06 12 F1 71 01 F0 25"}
            );

            AddResponse("31 01 F0 25 04", new List<string>{
                    "00 00 06 12 F1 71 01 F0 25"}
            );

            AddResponse("31 01 F0 25 02", new List<string>{
                    "00 00 06 12 F1 71 01 F0 25"}
            );

            AddResponse("31 01 F0 25 10", new List<string>{
                    "00 00 06 12 F1 71 01 F0 25"}
            );

            AddResponse("31 01 F0 25 40", new List<string>{
                    "00 00 06 12 F1 71 01 F0 25"}
            );

            AddResponse("31 01 F0 25 08", new List<string>{
                    "00 00 06 12 F1 71 01 F0 25"}
            );

            AddResponse("2F 60 CF 03 FF 80 0A", new List<string>{
                    "00 00 06 12 F1 6F 60 CF 03"}
            );

            AddResponse("14 FF FF FF", new List<string>{
                    "00 00 06 12 F1 54 FF FF FF"}
            );
        }

         /// <summary>
        /// Adds simulation request/responses set for the new comms framework.
        /// </summary>
        private void Add_NEW_COMMS_Responses()
        {
            // These are plain property assignments, so they overwrite any Protocol and
            // PhysicalLayer values the XML loader had read.
            PhysicalLayer = "ISO15765";
            Protocol = "Brinetra.ThreeG.Runtime.CommsFramework.Protocols.KW2000Protocol";

            AddResponse("10 C0", new List<string>{
                    "00 00 06 88 7F 10 12"	
                    }
            );

            AddResponse("81", new List<string>{
                    "00 00 06 88 C1 D0 8F"
                    }
            );

            AddResponse("21 80", new List<string>{
                    "00 00 06 88 61 80 96 53 95 89 80 00 03 96 63 75 54 80 52 02 73 01 10 01 FF FF FF FF"
                    }
            );

            AddResponse("3E", new List<string>{
                    "00 00 06 88 7E"
                    }
            );

            AddResponse("17 FF 00", new List<string>{
                    "00 00 06 88 57 03 06 93 20 06 87 28 12 02 20"
                    }
            );

            AddResponse("34 CF 00 00 00 09 80 00 FF 07 08 03 FF FF FF 57 FB", new List<string>{
                    "00 00 06 88 74 02"
                    }
            );

            AddResponse("14 FF 00", new List<string>{
                    "00 00 06 88 54 FF 00"
                    }
            );
            
            AddResponse("21 C4 80 01", new List<string>{
                    "00 00 06 88 61 FF 00 77 00 FF 14 00 00 06 34 2F 00 05 56 58 00 00 00 00 00 00 00 30 21"
                    }
            );

            AddResponse("21 C7 80 01", new List<string>{
                    "00 00 06 88 61 FF 00 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00"
                    }
            );

            AddResponse("21 C5 80 01", new List<string>{	
                    "00 00 06 88 61 FF 00 78 00 34 2F FF 00 00 00 21"
                    }
            );

            AddResponse("21 C8 80 01", new List<string>{
                    "00 00 06 88 61 FF 00 01 00 4C 00 00 80 80 00 00 0E 00 80 80 02 65 29 B6 FF FF"
                    }
            );

            AddResponse("21 B0", new List<string>{
                    "00 00 06 88 61 B0 00 04 00 01"
                    }
            );

            AddResponse("21 CA 80 01", new List<string>{
                    "00 00 06 88 61 FF 19 00 00 00 00 63 1E 30 00 00 40 00 00 80 3E 00 00"
                    }
            );

            AddResponse("30 57 00", new List<string>{
                    "00 00 06 88 70 57 01"
                    }
            );

            AddResponse("30 57 11", new List<string>{
                    "00 00 06 88 70 57 11"
                    }
            );

            AddResponse("30 58 00", new List<string>{
                    "00 00 06 88 70 58 01"
                    }
            );

            AddResponse("30 58 11", new List<string>{
                    "00 00 06 88 70 58 11"
                    }
            );

            AddResponse("30 5A 00", new List<string>{
                    "00 00 06 88 70 5A 01"
                    }
            );

            AddResponse("30 5A 11", new List<string>{
                    "00 00 06 88 70 5A 11"
                    }
            );

            AddResponse("30 46 00", new List<string>{
                    "00 00 06 88 70 46 01"
                    }
            );

            AddResponse("30 68 00", new List<string>{
                    "00 00 06 88 70 68 01"
                    }
            );

            AddResponse("30 68 11", new List<string>{ 
                    "00 00 06 88 70 68 11"
                    }
            );

            AddResponse("30 28 00", new List<string>{         		
                    "00 00 06 88 70 28 01"
                    }
            );

            AddResponse("30 28 11", new List<string>{         		
                    "00 00 06 88 70 28 11"
                    }
            );

            AddResponse("30 76 00", new List<string>{         		
                    "00 00 06 88 70 76 01"
                    }
            );

            AddResponse("30 76 11", new List<string>{         		
                    "00 00 06 88 70 76 11"
                    }
            );

            AddResponse("30 74 00", new List<string>{         		
                    "00 00 06 88 70 74 01"
                    }
            );

            AddResponse("30 74 11", new List<string>{         		
                    "00 00 06 88 70 74 11"
                    }
            );

            AddResponse("30 69 00", new List<string>{         		
                    "00 00 06 88 70 69 01"
                    }
            );
            
            AddResponse("30 69 11", new List<string>{         		
                    "00 00 06 88 70 69 11"
                    }
            );

            AddResponse("11 80", new List<string>{         		
                    "00 00 06 88 51 80"
                    }
            );

            AddResponse("11 81", new List<string>{         		
                    "00 00 06 88 51 81"
                    }
            );

            AddResponse("11 82", new List<string>{         		
                    "00 00 06 88 51 82"
                    }
            );

            // This is a second registration for 21 C7 80 01, after the plain one earlier in this
            // method, so both match that request. In GetResponseMsg the later entry's non-empty
            // string replaces the earlier one. Its 19 strings are picked through
            // SimCyclicResponse.GetResponseString with msgIndex.
            AddCyclicResponse("21 C7 80 01", new List<string>{            	
                    "00 00 06 88 61 FF 00 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 19 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 22 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 28 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 38 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 48 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 55 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 68 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 78 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 88 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 89 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF AA 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF BA 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF CA 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF BA 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF AA 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 89 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 77 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00",
                    "00 00 06 88 61 FF 67 78 02 00 08 23 21 82 00 00 02 00 00 FF 00 00"
                    }
            );
        }

        #region Private Methods
        /// <summary>
        /// Gets the response message
        /// </summary>
        /// <param name="requestString"></param>
        /// <param name="ecuMnemonic"></param>
        /// <param name="msgIndex"></param>
        /// <returns></returns>
        internal Message GetResponseMsg(string requestString, string ecuMnemonic, int msgIndex)
        {
            // Stays empty until a matching entry produces a string, and it is not reset between
            // matches, so a string from an earlier match carries through an iteration whose
            // mnemonic does not match.
            string responseString = string.Empty;
            // Wraps the incoming text so it can be compared with the stored entries through
            // SimRequest's == operator; this probe carries no condition.
            SimRequest simReq = new SimRequest(requestString);
            
            // Collects every passing match in registration order rather than stopping at the first
            // one.
            List<SimRequest> responses = new List<SimRequest>();
            foreach (SimRequest sReq in _requestResponses)
            {
                if (sReq == simReq)
                {
                    // An entry passes if it has no condition name, no guard value, or the current
                    // state holds exactly that value under that name. ContainsKey is checked first
                    // because the indexer would throw KeyNotFoundException for a name that no
                    // response has set yet.
                    if (string.IsNullOrEmpty(sReq.ConditionName) || /*empty conditionname means no condition are stated for this sReq regardless of the guard*/
                        string.IsNullOrEmpty(sReq.ConditionValue) ||/*empty conditionvalue means no condition are for this sReq regardless of the guard*/
                        (_conditionValues.ContainsKey(sReq.ConditionName) && _conditionValues[sReq.ConditionName] == sReq.ConditionValue))
                    {
                        responses.Add(sReq);
                    }
                }
            }

            // Every call, matched or not, blocks the calling thread for 100 ms before the result
            // is built.
            Thread.Sleep(100);
            if (responses.Count > 0)
            {
                Message msgResp = null;
                foreach (SimRequest response in responses)
                {
                    // State updates run for every passing match before the mnemonic check, so an
                    // entry tied to another ECU still changes _conditionValues even though its
                    // string is not used. Updates apply in order, so when two matches set the same
                    // name, the later value stays.
                    if (!string.IsNullOrEmpty(response.Response.ConditionName) && !string.IsNullOrEmpty(response.Response.NewConditionValue))
                    {
                        _conditionValues[response.Response.ConditionName] = response.Response.NewConditionValue;
                    }

                    if (string.IsNullOrEmpty(response.Mnemonic))
                    {
                        // A response is found that has no mnemonic and no ecu mnemonic should be present in the ecu option configuration file
                        // this can happen for backwards compatibility, e.g. legacy devices that can not have multiple ecus enabled
                        responseString = response.Response.GetResponseString(msgIndex);
                    }
                    else
                    {
                        // Strips the prefix, so a caller passing ECU_NAME_ABSTRACT_A1 is compared
                        // as A1. Replace removes every occurrence, and because ecuMnemonic is
                        // reassigned, later iterations find no prefix left. A null ecuMnemonic
                        // throws here, but only when a matched entry has a mnemonic.
                        if (ecuMnemonic.Contains("ECU_NAME_ABSTRACT_"))
                        {
                            ecuMnemonic = ecuMnemonic.Replace("ECU_NAME_ABSTRACT_", string.Empty);
                        }

                        // In the case that a requestString is a response for a physical ECU and the string is also found in the collection to serve a healthcheck request
                        // the response should be constructed using the response where the mnemonic is equal to the ecuMnemonic, in this case maxtil.
                        if (response.Mnemonic == ecuMnemonic)
                        {
                            responseString = response.Response.GetResponseString(msgIndex);
                        }
                    }

                    // A new Message is built for each match that leaves a non-empty string, so
                    // msgResp ends up holding the one from the last such match in registration
                    // order.
                    if (!string.IsNullOrEmpty(responseString))
                    {
                        msgResp = new Message(responseString);
                    }
                }

                // Null when matches exist but none yields a string, for example when every match
                // is tied to a different ECU mnemonic; any condition updates made above have still
                // taken effect.
                return msgResp;
            }
            // Reached when no entry matched or passed its guard; the caller receives null after
            // the 100 ms delay.
            return null;
        }

        /// <summary>
        /// Logs a communication Msg
        /// </summary>
        /// <param name="message"></param>
        /// <param name="commsLogMsgType"></param>
        internal void LogCommsMsg(string message, string commsLogMsgType)
        {
            StringBuilder text = new StringBuilder(DateTime.Now.TimeOfDay.ToString());
            text.Append(string.Format("  {0}:  ", commsLogMsgType));
            text.Append(message);
        }

        #endregion
    }
}
