/*
 * Carries a section list to event handlers, holding the caller's own list object rather than a
 * copy.
 */
using System;
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.TechInfo
{
    public class TechInfoListEventArgs : EventArgs 
    {
       private List<TechInfoSection> sectionList;

       /// <summary>
       /// Handlers then see a null SectionList.
       /// </summary>
       public TechInfoListEventArgs()
       { 
       }

       public TechInfoListEventArgs(List<TechInfoSection> newSectionList)
       {
           this.sectionList = newSectionList; 
       }

       public List<TechInfoSection> SectionList
       {
           get { return this.sectionList;}
       }

    }
}
