/*
 * Holds one name and value pair, which EventBuild writes as an attribute of a log element.
 */
namespace Brinetra.TwoG.Logging
{
    public class cLogElement
    {
        public string Name { set; get; }
        public string Attribute { set; get; }

        public cLogElement(string pName, string pAttribute)
        {
            Name = pName;
            Attribute = pAttribute;
        }
    }
}
