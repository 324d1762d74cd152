// Stand-in for the Infragistics Windows Forms controls, which cannot be had here. Each control
// derives from the nearest Windows Forms control, so it draws and raises the usual events; only
// the members that mTrax calls are added.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>
    /// These args carry no element here, unlike Infragistics, whose args give the UI element
    /// entered or left. The stub controls also raise MouseEnterElement and MouseLeaveElement only
    /// when the mouse crosses the whole control, not for each element inside it.
    /// </summary>
    public class UIElementEventArgs : EventArgs
    {
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);
}

namespace Infragistics.Win.Misc
{
    using Infragistics.Win;

    public class UltraButton : Button
    {
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (MouseEnterElement != null) MouseEnterElement(this, new UIElementEventArgs());
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (MouseLeaveElement != null) MouseLeaveElement(this, new UIElementEventArgs());
        }
    }

    public class UltraLabel : Label
    {
    }

    public class UltraGroupBox : GroupBox
    {
        public event UIElementEventHandler MouseEnterElement;

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (MouseEnterElement != null) MouseEnterElement(this, new UIElementEventArgs());
        }
    }
}

namespace Infragistics.Win.UltraWinScrollBar
{
    using Infragistics.Win;

    public class UltraScrollBar : HScrollBar
    {
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (MouseEnterElement != null) MouseEnterElement(this, new UIElementEventArgs());
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (MouseLeaveElement != null) MouseLeaveElement(this, new UIElementEventArgs());
        }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    using Infragistics.Win;

    /// <summary>A list of options of which one is checked.</summary>
    public class UltraOptionSet : ListBox
    {
        public event EventHandler ValueChanged;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;

        public int CheckedIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (ValueChanged != null) ValueChanged(this, e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (MouseEnterElement != null) MouseEnterElement(this, new UIElementEventArgs());
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (MouseLeaveElement != null) MouseLeaveElement(this, new UIElementEventArgs());
        }
    }

    public enum SpinButtonItem
    {
        NextItem,
        PreviousItem
    }

    public class SpinButtonClickEventArgs : EventArgs
    {
        public SpinButtonClickEventArgs(SpinButtonItem buttonType)
        {
            ButtonType = buttonType;
        }

        public SpinButtonItem ButtonType { get; private set; }
    }

    public delegate void SpinButtonClickEventHandler(object sender, SpinButtonClickEventArgs e);

    /// <summary>A drop-down list whose spin buttons are the mouse wheel.</summary>
    public class UltraComboEditor : ComboBox
    {
        public event SpinButtonClickEventHandler SpinButtonClick;

        public UltraComboEditor()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// The base handler is not called, so the wheel never moves the selection by itself.
        /// Infragistics raises SpinButtonClick when the editor's spin buttons are clicked.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            SpinButtonItem buttonType = e.Delta > 0 ? SpinButtonItem.PreviousItem : SpinButtonItem.NextItem;
            if (SpinButtonClick != null) SpinButtonClick(this, new SpinButtonClickEventArgs(buttonType));
        }
    }
}

namespace Infragistics.Win.UltraWinTabControl
{
    public class ActiveTabChangedEventArgs : EventArgs
    {
    }

    public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);

    public class UltraTabControl : TabControl
    {
        public event ActiveTabChangedEventHandler ActiveTabChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // The args carry no tab here, while Infragistics passes the newly active tab.
            if (ActiveTabChanged != null) ActiveTabChanged(this, new ActiveTabChangedEventArgs());
        }
    }

    public class UltraTabPageControl : TabPage
    {
    }

    /// <summary>Holds the controls shown under every tab.</summary>
    public class UltraTabSharedControlsPage : Panel
    {
    }
}

namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipInfo
    {
        public string ToolTipText { get; set; }

        public string ToolTipTitle { get; set; }
    }

    public class UltraToolTipManager : ToolTip
    {
        private readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();
        private Control shownOn;

        public UltraToolTipManager(IContainer container) : base(container)
        {
        }

        public UltraToolTipInfo GetUltraToolTip(Control control)
        {
            UltraToolTipInfo info;
            if (!infos.TryGetValue(control, out info))
            {
                info = new UltraToolTipInfo();
                infos[control] = info;
            }
            return info;
        }

        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            infos[control] = info;
        }

        public void ShowToolTip(Control control)
        {
            UltraToolTipInfo info = GetUltraToolTip(control);
            ToolTipTitle = info.ToolTipTitle ?? "";
            shownOn = control;
            // Shown for its usual time; a control given to SetToolTip would have Mono hide it at once.
            Show(info.ToolTipText ?? "", control, 0, control.Height, AutoPopDelay);
        }

        public void HideToolTip()
        {
            if (shownOn != null)
            {
                Hide(shownOn);
                shownOn = null;
            }
        }
    }
}

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridBand
    {
    }

    public class UltraGridColumn : DataGridViewTextBoxColumn
    {
        public UltraGridColumn()
        {
            Header = new ColumnHeader(this);
        }

        public ColumnHeader Header { get; private set; }
    }

    /// <summary>
    /// A column's header; its caption is the column's header text.
    /// </summary>
    public class ColumnHeader
    {
        private readonly DataGridViewColumn column;

        internal ColumnHeader(DataGridViewColumn column)
        {
            this.column = column;
        }

        /// <summary>
        /// This is read-only here, whereas Infragistics also lets a header's caption be set.
        /// </summary>
        public string Caption
        {
            get { return column.HeaderText; }
        }
    }

    public class UltraGridRow
    {
        public UltraGridRow(DataGridViewRow row)
        {
            Index = row.Index;
            ListObject = row.DataBoundItem;
        }

        public int Index { get; private set; }

        public object ListObject { get; private set; }
    }

    public class DoubleClickCellEventArgs : EventArgs
    {
        public DoubleClickCellEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);

    public class UltraGrid : DataGridView
    {
        public event DoubleClickCellEventHandler DoubleClickCell;

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0 && DoubleClickCell != null)
            {
                DoubleClickCell(this, new DoubleClickCellEventArgs(new UltraGridRow(Rows[e.RowIndex])));
            }
        }
    }
}

namespace Infragistics.Win.UltraWinStatusBar
{
    public class PanelEventArgs : EventArgs
    {
        public PanelEventArgs(ToolStripItem panel)
        {
            Panel = panel;
        }

        public ToolStripItem Panel { get; private set; }
    }

    public delegate void PanelEventHandler(object sender, PanelEventArgs e);

    /// <summary>A status bar whose buttons raise ButtonClick and whose other panels raise PanelActivating.</summary>
    public class UltraStatusBar : StatusStrip
    {
        public event PanelEventHandler ButtonClick;
        public event PanelEventHandler PanelActivating;

        protected override void OnItemAdded(ToolStripItemEventArgs e)
        {
            base.OnItemAdded(e);
            ToolStripItem item = e.Item;
            item.Click += delegate
            {
                PanelEventHandler handler = item is ToolStripButton ? ButtonClick : PanelActivating;
                if (handler != null) handler(this, new PanelEventArgs(item));
            };
        }
    }
}
