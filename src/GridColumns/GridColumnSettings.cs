/*
 * Keeps one grid column with its header caption, read once when built, and four flags for
 * visibility, filtering, grouping and sorting. The one-argument constructor leaves every flag
 * false, and the other sets all four. The setters only store values, and the caption does not
 * follow later changes to the header.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace GridColumns
{
    class GridColumnSettings
    {
        private UltraGridColumn column;
        private String caption;
        private bool isVisible;
        private bool isFilterable;
        private bool isGroupable;
        private bool isSortable;

        /// <summary>
        /// Leaves all four flags at the bool default of false, so the column reads as hidden and
        /// not sortable, filterable or groupable until the flags are set.
        /// </summary>
        public GridColumnSettings(UltraGridColumn column)
        {
            this.column = column; 
            // Reads column.Header, so a null column throws here.
            this.caption = column.Header.Caption;
        }
        public GridColumnSettings(UltraGridColumn column, bool isVisible, bool isFilterable, bool isGroupable, bool isSortable)
        {
            this.column = column;
            this.caption = column.Header.Caption;
            this.isVisible = isVisible;
            this.isFilterable = isFilterable;
            this.isGroupable = isGroupable;
            this.isSortable = isSortable;
        }
        public UltraGridColumn Column
        {
            get { return column; }
        }

        /// <summary>
        /// Only stores the flag, and nothing in this class applies it to the grid column.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        public String Caption
        {
            get { return caption; }
        }

        public bool IsSortable
        {
            get { return isSortable; }
            set { isSortable = value; }
        }

        public bool IsFilterable
        {
            get { return isFilterable; }
            set { isFilterable = value; }
        }

        public bool IsGroupable
        {
            get { return isGroupable; }
            set { isGroupable = value; }
        }
    }
}
