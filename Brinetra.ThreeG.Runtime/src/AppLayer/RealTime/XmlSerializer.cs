/*
 * Converts recorded live-data series to and from a LiveDataStream XML element. Serialize writes
 * one Item element per dictionary entry, numbered from 1 in enumeration order and carrying its
 * Guid, description and units. It then writes Value elements grouped by sample index, each tying a
 * reading back to its Item by that number. Deserialize reverses this by matching each Item's id
 * against the Value elements' ids, rebuilding a SavedDataDescriptions keyed by the Item's guid.
 * The two methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Brinetra.ThreeG.Utilities.Parse;

namespace Brinetra.ThreeG.Runtime.AppLayer.RealTime
{
    public class XmlSerializer
    {
        /// <summary>
        /// Converts a dictionary of previously saved data into an Xml format
        /// </summary>
        /// <param name="data"></param>
        /// <param name="sampleCount"></param>
        /// <returns></returns>
        public XElement Serialize(Dictionary<Guid,SavedDataDescriptions> data, int sampleCount)
        {
            XElement theXml = new XElement("LiveDataStream");
            List<XElement> xmlItems = new List<XElement>();
            try
            {
                //first get the item headers/descriptions
                IEnumerator<KeyValuePair<Guid, SavedDataDescriptions>> lameEnumerator = data.GetEnumerator();
                // Item ids start at 1, and the Value loop below increments its counter before use
                // so its ids match these.
                int counter = 1;
                bool hasItem = lameEnumerator.MoveNext();
                while (hasItem)
                {
                    XElement newItemXml = new XElement("Item");
                    newItemXml.Add(new XAttribute("id", counter.ToString()));
                    KeyValuePair<Guid, SavedDataDescriptions> pair = lameEnumerator.Current;
                    newItemXml.Add(new XAttribute("guid", pair.Key));
                    xmlItems.Add(newItemXml);
                    //get ready for next iteration
                    hasItem = lameEnumerator.MoveNext();
                    counter++;
                }

                // The second pass adds description and units, with counter now a zero-based index
                // into xmlItems; null text becomes an empty attribute.
                lameEnumerator.Reset();
                hasItem = lameEnumerator.MoveNext();
                counter = 0;

                while (hasItem)
                {
                    KeyValuePair<Guid, SavedDataDescriptions> pair = lameEnumerator.Current;
                    xmlItems[counter].Add(new XAttribute("description", pair.Value.ItemText ?? string.Empty));

                    xmlItems[counter].Add(new XAttribute("units", pair.Value.UnitText?? string.Empty));
                    //get ready for next iteration
                    hasItem = lameEnumerator.MoveNext();
                    counter++;

                }
                foreach (XElement item in xmlItems)
                {
                    theXml.Add(item);
                }
            
               
                // For each sample index, one Value element is written per entry that has a reading
                // at that index. For example, with two entries and sampleCount 2 the order is id 1
                // si 0, id 2 si 0, id 1 si 1, id 2 si 1, skipping any entry without a reading
                // there.
                XElement itemXelement = null;
                for (int i = 0; i < sampleCount; i++)
                {
                    lameEnumerator.Reset();
                    hasItem = lameEnumerator.MoveNext();
                    counter = 0;

                    while (hasItem)
                    {
                        counter++;
                        itemXelement = new XElement("Value");

                        String lal = String.Empty;
                        var itemValue = lameEnumerator.Current.Value;
                        double val = 0;
                        // String entries are written only from StringSamples as a stringval
                        // attribute and Samples is not read for them; other entries write val from
                        // Samples.
                        if (itemValue.IsString)
                        {
                            if (itemValue.StringSamples.TryGetValue(i, out lal))
                            {
                                if (itemXelement.Attribute("id") == null)
                                {
                                    //add the id attribute which maps it back to the item
                                    itemXelement.Add(new XAttribute("id", counter.ToString()));
                                }
                                //add the string value and sample info
                                itemXelement.Add(new XAttribute("stringval", lal));
                                itemXelement.Add(new XAttribute("si", i));
                            }

                        }
                        else if (itemValue.Samples.TryGetValue(i, out val))
                        {
                            itemXelement.Add(new XAttribute("id", counter.ToString()));
                            //add the double value and sample info
                            itemXelement.Add(new XAttribute("val", val));
                            itemXelement.Add(new XAttribute("si", i));
                        }
                        // An element with no attributes means this entry had no reading at index
                        // i, so it is not added.
                        if (itemXelement.HasAttributes)
                        {
                            theXml.Add(itemXelement);
                        }

                        hasItem = lameEnumerator.MoveNext();
                    }

                }
            }
            catch (Exception)
            {
               
                //error
            }
            // If an exception was thrown, the elements added up to that point are returned as they
            // stand.
            return theXml;
        }

        public Dictionary<Guid,SavedDataDescriptions> Deserialize(XElement streamData, out int sampleCount)
        {
            Dictionary<Guid,SavedDataDescriptions> theItems = new Dictionary<Guid, SavedDataDescriptions>();
            var toParse = streamData.Elements("Item");
            var nextSamples = streamData.Elements("Value");
            // sampCount counts every Value element matched to any Item, so two items with three
            // readings each give 6.
            int sampCount = 0;
            foreach (XElement elem in toParse)
            {
                // Each Item must carry id, description, units and guid attributes, or reading
                // .Value throws a NullReferenceException.
                var id = elem.Attribute("id").Value;
                bool isString = false;
                SavedDataDescriptions sDesc = new SavedDataDescriptions();
                List<string> desc = new List<string>();
                desc.Add(elem.Attribute("description").Value);
               
                desc.Add(elem.Attribute("units").Value);

                // Every Value element is scanned once for each Item, so the work grows with items
                // times values.
                foreach (XElement valueElem in nextSamples)
                {
                    if (valueElem.Attribute("id").Value == id)
                    {
                        sampCount++;
                        // A repeated si for the same id makes the Add below throw an
                        // ArgumentException.
                        int sample = int.Parse(valueElem.Attribute("si").Value);
                        
                        var valElem = valueElem.Attribute("val");
                        if (valElem != null && valElem.Value != string.Empty)
                        {
                            double dub = 0;
                            ParseUtil.TryParse(valElem.Value, out dub);
                            sDesc.Samples.Add(sample, dub);
                        }
                        
                        var strVal = valueElem.Attribute("stringval");
                        // A non-empty stringval marks the whole item as a string item, even when
                        // its other values carried only val.
                        if (strVal != null && strVal.Value != string.Empty)
                        {
                            isString = true;
                            sDesc.StringSamples.Add(sample, strVal.Value);
                        }
                        

                    }
                }
                
               // DescriptionValues is built as description, units, then the string flag, the same
               // order SavedDataModel.SerializeDataAsXml supplies.
               desc.Add(isString.ToString());

               
                sDesc.DescriptionValues= desc.ToArray();
                // A repeated guid across Item elements makes this Add throw.
                theItems.Add(new Guid(elem.Attribute("guid").Value),sDesc);
            }
            sampleCount = sampCount;
            return theItems;
        }

    }
}
