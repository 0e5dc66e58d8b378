/*
 * Stacks a panel's child controls top to bottom in insertion order, spaced by the margin plus one
 * pixel, and then re-aligns the children. AddControl widens a control to the panel and hooks its
 * SizeChanged so any resize triggers a new layout. It then lays out at once. The owner also calls
 * UpdateControlLocations when the panel itself resizes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.View
{
	public class RowLayouter
	{
        private Panel _containerPanel;

        private bool _updateContainerPanelHeight;

        private IList<IAlignable> _controlsForVerticalAlign;

        public RowLayouter(Panel containerPanel, bool updateContainerPanelHeight)
        {
            _containerPanel = containerPanel;
            _updateContainerPanelHeight = updateContainerPanelHeight;
            _margin = 0;
            _controlsForVerticalAlign = new List<IAlignable>();
        }

        private int _margin;

        public int Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }

        public void UpdateControlLocations()
        {
            int scrollValue = 0;
            if(_containerPanel.AutoScroll)
            {
                scrollValue = _containerPanel.VerticalScroll.Value;
            }

            int positionY = 0;
			foreach (Control control in _containerPanel.Controls)
			{
				// Subtracting the scroll offset keeps rows in place while the panel is scrolled.
				// Example: margin 2 and a first row 20 high put that row at y 2; positionY becomes
				// 23, so the second row sits at 25 minus the scroll.
				control.Location = new Point(_margin, positionY - scrollValue + _margin);
                positionY += control.Height + _margin + 1;
			}

            if (_updateContainerPanelHeight)
            {
                // positionY already holds one margin and one pixel per row, so only the bottom
                // margin is added.
                _containerPanel.Height = positionY + _margin;
            }

            updateVerticalAlign();
        }

        private void updateVerticalAlign()
        {
            // Alignment is recomputed after every layout, so it follows rows being added or
            // resized.
            int[] alignment = AlignmentUtil.AggregateMaximum(_containerPanel.Controls);
            AlignmentUtil.UpdateAll(_containerPanel.Controls, alignment);
        }

        public void AddControl(Control control)
        {
            // The width leaves the margin on both sides, and the right anchor keeps that width
            // tracking the panel.
            control.Size = new Size(_containerPanel.ClientSize.Width - 2 * _margin, control.Size.Height);
            control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            control.SizeChanged += new EventHandler(control_SizeChanged);
            _containerPanel.Controls.Add(control);
            UpdateControlLocations();
        }

        private void control_SizeChanged(object sender, EventArgs e)
        {
            UpdateControlLocations();
        }

        public void ClearPanel()
        {
            _containerPanel.Controls.Clear();
            _controlsForVerticalAlign.Clear();
        }
    }
}
