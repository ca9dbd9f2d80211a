/*
 * Event payload carrying the tech-info section tree found for the selected ECU. The list is fixed
 * at construction and is null when the parameterless constructor is used.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.TechInfo
{
	public class TechInfoListEventArgs : EventArgs
    {
        List<TechInfoSection> sectionList;

        public TechInfoListEventArgs()
        {
        }

		public TechInfoListEventArgs(List<TechInfoSection> newSectionList)
		{
            sectionList = newSectionList;
		}

        public List<TechInfoSection> SectionList
		{
            get { return sectionList; }
		}
	}
}
