/*
 * Models one node of a section tree: a title, a path and a list of child sections of the same
 * type, so sections can nest to any depth. ToString returns the title, so formatting a section
 * yields its title, or null when none is set.
 */
using System.Collections.Generic;

namespace Brinetra.ThreeG.Runtime.AppLayer.TechInfo
{
    public class TechInfoSection
    {
        // Methods
        public override string ToString()
        {
            return this.sectionTitle;
        }

        // Properties
        public string SectionTitle
        {
            get
            {
                return this.sectionTitle;
            }
            set
            {
                this.sectionTitle = value;
            }
        }

        public string SectionPath
        {
            get
            {
                return this.sectionPath;
            }
            set
            {
                this.sectionPath = value;
            }
        }

        public List<TechInfoSection> SubSections
        {
            get
            {
                return this.subSections;
            }
            set
            {
                this.subSections = value;
            }
        }

        // Fields
        private string sectionPath;
        private string sectionTitle;
        /// <summary>
        /// Starts null, so a section with no children may hold null here rather than an empty list,
        /// and code walking the tree must allow for both.
        /// </summary>
        private List<TechInfoSection> subSections;
    }
}
