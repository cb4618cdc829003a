using System;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio;
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// A group of ribbon tabs that is shown when one of the specified objects
    /// is selected.
    /// </summary>
    public class RibbonContextTabGroup
    {
        private readonly RibbonTabCollection _tabs = new RibbonTabCollection();

        /// <summary>
        /// Initialize a <see cref="RibbonContextTabGroup"/> instance.
        /// </summary>
        public RibbonContextTabGroup()
        {
            // An empty array, not null, so FromSelectionType can loop over a default group without
            // a null check.
            SelectionTypes = Array.Empty<object>();
            Caption = "";
            // Red is the default color for both constructors.
            Color = Color.Red;
        }

        /// <summary>
        /// Initialize a new instance of <see cref="RibbonContextTabGroup"/>.
        /// </summary>
        /// <param name="caption">String</param>
        /// <param name="selectionTypes">One selection type object to match, or a collection of selection type objects to match.</param>
        public RibbonContextTabGroup(string caption, params object[] selectionTypes)
        {
            Caption = caption;
            // A null or empty params call stores null or an empty array. A null here makes
            // FromSelectionType throw when it reaches this group.
            SelectionTypes = selectionTypes;
            Color = Color.Red;
        }

        /// <summary>
        /// Get the collection of ribbon tabs in this ribbon contextual tab group.
        /// </summary>
        public RibbonTabCollection RibbonTabs
        {
            get
            {
                return _tabs;
            }
        }


        /// <summary>
        /// Get/set the selection type or collection of selection types that this ribbon contextual tab group will be shown for.
        /// </summary>
        public object[] SelectionTypes { get; set; }


        /// <summary>
        /// Get/set the caption of the section with the contextual ribbon tabs in the ribbon.
        /// </summary>
        public string Caption { get; set; }


        /// <summary>
        /// Get/set the color of the section with the contextual ribbon tabs and caption in the ribbon.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Return the RibbonContextualTabGroup that handles specified selection type as set in the Selection property of the RibbonContextualTabGroup.
        /// </summary>
        /// <param name="selectionType"></param>
        /// <returns>Ribbon contextual tab group if it exists.</returns>
        public static RibbonContextTabGroup FromSelectionType(object selectionType)
        {
            // A null selection never matches any group.
            if (selectionType == null)
            {
                return null;
            }

            // Only groups in UIEnvironment.RibbonContextualTabs are searched, and the first match
            // in collection order wins when groups share a selection type.
            foreach (RibbonContextTabGroup group in UIEnvironment.RibbonContextualTabs)
            {
                foreach (object obj in group.SelectionTypes)
                {
                    // obj.Equals throws if a SelectionTypes entry is null.
                    if (obj.Equals(selectionType))
                    {
                        return group;
                    }
                }
            }

            return null;
        }
    }
}
