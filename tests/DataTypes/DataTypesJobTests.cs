/*
 * Checks several data types on their own, with no device attached. An actuator's failing
 * default-mapping lookup becomes a recoverable error event, and a job sheet is exported to XML. A
 * menu tree is walked and a menu item round-trips through XML. The EOBD reliance map decides which
 * items a supported PID offers, engine speed is scaled, and a pre/post routine check runs against
 * a short reply. Each test builds its objects in memory and asserts on what comes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Actuators;
using Brinetra.ThreeG.DataTypes.EOBD;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.JobSheet;
using Brinetra.ThreeG.Runtime.CommsFramework.Services.Actuator;
using Xunit;
using ErrorEventArgs = Brinetra.ThreeG.DataTypes.Errors.ErrorEventArgs;

namespace Tests.DataTypes
{
    public class DataTypesJobTests
    {
        [Fact]
        public void FailingCallHandsItsErrorToTheHandler()
        {
            // A digital actuator with no default force value: reading its default mappings fails.
            ActuatorItem item = new ActuatorItem { IsDigital = true, PreDefaultForceValue = -1 };
            // Reading the property throws; the caught exception is turned into an Error with
            // AsError below.
            InconsistentDataException ex = Assert.Throws<InconsistentDataException>(() => item.PreDefaultMappings);

            // Wraps the error as event arguments, the form a handler receives; a freshly built
            // event data leaves the return status at NoActionRequired.
            ErrorEventArgs args = new ErrorEventArgs(new ErrorEventData(ex.AsError()));
            Error shown = args.ErrorEventData.ErrorContainer;
            Assert.Equal(ErrorLevel.Recoverable, shown.ErrorLevel);
            Assert.Equal(ErrorNumberType.Comms_Services_ErrorObtainingDefaultForceValue, shown.ErrorNumber);
            Assert.Equal("Unable to find PreDefaultForceValue actuator mappings.", shown.ErrorDescription);
            Assert.Equal(ErrorHandlingReturnStatus.NoActionRequired, args.ErrorEventData.ErrorReturnStatus);
        }

        [Fact]
        public void JobSheetSavedToXmlReadsBackEqual()
        {
            Job job = new Job
            {
                _ID = 7, _JobStatus = JobStatus.Completed, _Comments = "brakes",
                _Customer = new Person { _ID = 3, _Firstname = "Ann", _Surname = "Lee", _Telephone = "0123",
                    _Address = new Address { _ID = 4, _Line1 = "1 High St", _Line2 = "", _Line3 = "", _Line4 = "", _Postcode = "AB1 2CD", _Country = "UK" } },
                _VehicleSession = new VehicleSession { _ID = 5, _Mileage = 42000,
                    _Vehicle = new Vehicle { _ID = 6, _Manufacturer = "Ford", _Model = "Focus", _VIN = "WF0XXX", _RegistrationYear = 2010 } }
            };

            // Serialises to text and parses it back, so the asserts run on what was actually
            // written rather than on the in-memory tree.
            XElement read = XElement.Parse(job.GetXmlData().ToString());

            // Scalar fields become lowercase attributes, while free text such as comments becomes
            // child elements.
            Assert.Equal("7", read.Attribute("id").Value);
            Assert.Equal("Completed", read.Attribute("jobstatus").Value);
            Assert.Equal("brakes", read.Element("Comments").Value);
            XElement customer = read.Element("Customer");
            Assert.Equal("Ann", customer.Element("Firstname").Value);
            Assert.Equal("Lee", customer.Element("Surname").Value);
            XElement address = customer.Element("Address");
            // Address lines are repeated Line elements told apart by their "line" attribute, with
            // the text held in "contents".
            Assert.Equal("1 High St", address.Elements("Line").Single(l => l.Attribute("line").Value == "1").Attribute("contents").Value);
            Assert.Equal("AB1 2CD", address.Element("Postcode").Value);
            XElement vehicle = read.Element("VehicleSession").Element("Vehicle");
            Assert.Equal("42000", read.Element("VehicleSession").Attribute("mileage").Value);
            Assert.Equal("Focus", vehicle.Attribute("model").Value);
            Assert.Equal("WF0XXX", vehicle.Attribute("vin").Value);
        }

        [Fact]
        public void MenuTreeIsWalkedAndSubMenusRebuiltFromTheirIds()
        {
            Guid subId = Guid.NewGuid();
            MenuList sub = new MenuList { MenuListGuid = subId, MenuItems = new List<MenuItem3G> {
                new MenuItem3G { IsEndPoint = true, ECUName = "Engine", MenuItemName = "ignored" } } };
            MenuItem3G branch = new MenuItem3G { MenuItemName = "Ford", SubMenuId = subId, SubMenuList = sub };
            MenuList root = new MenuList { MenuItems = new List<MenuItem3G> { branch, new MenuItem3G { MenuItemName = "Leaf" } } };

            List<string> walked = new List<string>();
            Walk(root, walked);
            // The walk is depth-first and records ToString. For the endpoint item that gives its
            // ECU name "Engine", not its item name "ignored".
            Assert.Equal(new[] { "Ford", "Engine", "Leaf" }, walked);

            // Saved items keep the sub-menu id but not the linked list.
            XmlSerializer xml = new XmlSerializer(typeof(MenuItem3G));
            StringWriter text = new StringWriter();
            xml.Serialize(text, branch);
            MenuItem3G loaded = (MenuItem3G)xml.Deserialize(new StringReader(text.ToString()));
            Assert.True(loaded.HasSubMenuList);
            Assert.Equal(subId, loaded.SubMenuId);
            // After loading, HasSubMenuList holds from the saved id alone while SubMenuList is
            // null, so a loaded item needs its list linked again by id before it can be walked.
            Assert.Null(loaded.SubMenuList);
        }

        /// <summary>
        /// Each item is recorded before its sub-menu, and the sub-menu is walked fully before the
        /// next sibling.
        /// </summary>
        private static void Walk(MenuList list, List<string> walked)
        {
            foreach (MenuItem3G item in list.MenuItems)
            {
                walked.Add(item.ToString());
                if (item.HasSubMenuList)
                {
                    Walk(item.SubMenuList, walked);
                }
            }
        }

        [Fact]
        public void RelianceMapTellsWhichItemsASupportedPidOffers()
        {
            // Mode 0x01 items are keyed by int; byName re-keys them by mnemonic, and ToDictionary
            // throws if two items share one.
            Dictionary<int, EOBDDataItem> items = EOBDUIDContainer.GetEOBDDataItems(0x01);
            Dictionary<string, EOBDDataItem> byName = items.Values.ToDictionary(i => i.Mnemonic);
            List<ParameterID> id13 = new List<ParameterID> { ParameterID.LocationOfOxygenSensors_0x13 };

            // PID $16 is bank 1 sensor 3 under $13 and bank 2 sensor 1 under $1D.
            Assert.True(byName["EOBD_B1S3_OXY_SENS_OUT_VOLTAGE_ID13"].IsSupported(id13));
            Assert.False(byName["EOBD_B2S1_OXY_SENS_OUT_VOLTAGE_ID1D"].IsSupported(id13));
            // Data[1] is the PID byte that follows the mode byte in the request, 0x16 for this
            // sensor.
            Assert.Equal(0x16, byName["EOBD_B2S1_OXY_SENS_OUT_VOLTAGE_ID1D"].Request.Data[1]);
            Assert.False(byName["EOBD_SHORT_TERM_FUEL_TRIM_BANK_3"].IsSupported(id13));
            Assert.True(byName["EOBD_ENGINE_RPM"].IsSupported(id13));
            // Exactly 104 items in this mode carry a reliance entry; the rest have none.
            Assert.Equal(104, items.Values.Count(i => i.Reliance != null));

            // The reliance travels with items attached from a list read elsewhere.
            Dictionary<int, LiveDataItem> read = new Dictionary<int, LiveDataItem> { { 9, byName["EOBD_B1S3_OXY_SENS_OUT_VOLTAGE_ID13"] } };
            // The dictionary key 9 is unrelated to the item, yet the attached item still reports
            // PID 0x13, so the reliance follows the item rather than its key.
            EOBDDataItem attached = EOBDUIDContainer.AttachPidReliance(read)[0];
            Assert.Equal(ParameterID.LocationOfOxygenSensors_0x13, attached.Reliance.PID);

            // Engine speed: (A * 256 + B) / 4.
            EOBDDataItem rpm = byName["EOBD_ENGINE_RPM"];
            rpm.RespPayload = new byte[] { 0x1A, 0xF8 };
            rpm.ProcessandScaleLiveData();
            Assert.True(rpm.DataValid);
            // 0x1A * 256 + 0xF8 = 6656 + 248 = 6904, and 6904 / 4 = 1726.
            Assert.Equal(1726, rpm.ScaledValue);
        }
        [Fact]
        public void RawRequestCheckFailsOnAReplyTooShortForItsValue()
        {
            // The checked value is two bytes at position 3, so a four-byte reply does not hold it.
            ActuatorPrePostRoutine routine = new ActuatorPrePostRoutine { Request = new Message("22 F4 0D"), BytePosition = 3, DataLength = 2,
                Scale = 1, ExpectedValueMin = 0, ExpectedValueMax = float.MaxValue };
            // Four bytes cover positions 0 to 3, but the value needs positions 3 and 4. Scaling
            // gives NaN, and the result is false even with a range of 0 to float.MaxValue.
            routine.ResponsePayload = new byte[] { 0x62, 0xF4, 0x0D, 0x50 };
            routine.CalculatePrePostRoutineResult();
            Assert.True(double.IsNaN(routine.ScaledValue));
            Assert.False(routine.Result);
        }
    }
}
