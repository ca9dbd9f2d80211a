using System.Text;
using System.Xml.Linq;
using Brinetra.ThreeG.DataTypes.JobSheet;

namespace Brinetra.ThreeG.Utilities.Reporting
{
    /// <summary>
    /// Builds the job sheet report: the workshop's details followed by the whole job, as XML, or
    /// as indented text with one "Name: value" line a value (element or attribute).
    /// </summary>
    public static class ReportManager
    {
        public static XElement CreateXmlReport(Job jobSheet, CompanyDetails companyDetails)
        {
            return new XElement("JobSheetReport", companyDetails.GetXmlData(), jobSheet.GetXmlData());
        }

        public static string CreateReport(Job jobSheet, CompanyDetails companyDetails)
        {
            StringBuilder text = new StringBuilder();
            foreach (XElement part in CreateXmlReport(jobSheet, companyDetails).Elements())
            {
                AppendText(text, part, 0);
            }
            return text.ToString();
        }

        private static void AppendText(StringBuilder text, XElement element, int depth)
        {
            text.Append(' ', depth * 2).Append(element.Name.LocalName);
            if (!element.HasElements && (element.Value.Length > 0 || !element.HasAttributes))
            {
                text.Append(": ").Append(element.Value);
            }
            text.AppendLine();
            // The job's parts keep most of their data in attributes (vehicle, mileage, activities).
            foreach (XAttribute attribute in element.Attributes())
            {
                text.Append(' ', depth * 2 + 2).Append(attribute.Name.LocalName).Append(": ").AppendLine(attribute.Value);
            }
            foreach (XElement child in element.Elements())
            {
                AppendText(text, child, depth + 1);
            }
        }
    }
}
