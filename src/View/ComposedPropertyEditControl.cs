/*
 * Shows a group of related properties as one block: a caption label taken from the group's key,
 * above an inner panel that stacks one editor per contained property. The editors come from the
 * factory and sit in rows managed by a layouter on that panel. Any change in a contained editor is
 * raised again as this control's own ValueChanged. Alignment values and error checks are passed
 * through to the editors. When the inner panel resizes, this control's height follows it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Exceptions;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.View
{
    /// <summary>
    /// Can be used to edit a set of Properties grouped by a common key.
    /// </summary>
    public class ComposedPropertyEditControl : PropertyEditControl, IAlignable
    {

        private RowLayouter _propertyPanelRowLayouter;
        private ComposedProperty _property;
        private Panel _propertyPanel;

        public override Property Property
        {
            get { return _property; }

            set
            {                
                // The cast throws if the value is not a ComposedProperty; the existing child
                // editors are updated from the new contained properties rather than rebuilt.
                _property = (ComposedProperty)value;
                PropertyUtil.UpdateControls(_propertyPanel.Controls, _property.ContainedProperties);
            }
        }


        public int[] AlignmentValues
        {
            get {
                // Child values are measured inside the inner panel, so the panel's X offset (7) is
                // applied to express them in this control's coordinates; the setter applies the
                // negated offset, the reverse step.
                int[] alignmentMax = AlignmentUtil.AggregateMaximum(_propertyPanel.Controls);
                return AlignmentUtil.ApplyDelta(alignmentMax, _propertyPanel.Location.X);
            }

            set
            {
                int[] values = AlignmentUtil.ApplyDelta(value, -_propertyPanel.Location.X);
                AlignmentUtil.UpdateAll(_propertyPanel.Controls, values);
            }
        }


        public ComposedPropertyEditControl(ComposedProperty composedProperty, ITextProvider textProvider, EditControlFactory editControlFactory) : base(textProvider)
        {        
            _property = composedProperty;

            BackColor = SystemColors.ControlLight;

            Label sectionParameterLabel = new Label();
            sectionParameterLabel.Text = TextProvider.GetText(_property.Key);
            sectionParameterLabel.AutoSize = true;
            // The caption text is looked up through the text provider using the property key.
            sectionParameterLabel.Location = new Point(11, 5);

            _propertyPanel = new Panel();
            _propertyPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;            
            // The panel starts just below the caption, for example at Y 22 for a caption 20 pixels
            // high, and fills the rest of the client area less small margins; anchoring on all
            // sides makes it grow with this control.
            _propertyPanel.Location = new Point(7, sectionParameterLabel.Height + 2);
            _propertyPanel.Size = new Size(ClientSize.Width - _propertyPanel.Location.X - 6,
                                           ClientSize.Height - _propertyPanel.Location.Y - 4);

            _propertyPanelRowLayouter = new RowLayouter(_propertyPanel, true);
            foreach (Property property in composedProperty.ContainedProperties)
            {
                PropertyEditControl curContainedEditControl = editControlFactory.CreateEditControl(property);
                curContainedEditControl.ValueChanged += new ValueChangedEventHandler(propertyEditControl_ValueChanged);
                _propertyPanelRowLayouter.AddControl(curContainedEditControl);
            }

            // This is subscribed before UpdateControlLocations, so any resize that layout causes
            // already adjusts this control's height.
            _propertyPanel.SizeChanged += new EventHandler(_propertyPanel_SizeChanged);
            _propertyPanelRowLayouter.UpdateControlLocations();
            
            // Add all contained EditControls to self
            Controls.Add(sectionParameterLabel);
            Controls.Add(_propertyPanel);
        }


        private void propertyEditControl_ValueChanged(object sender, EventArgs eventArgs)
        {
            raiseValueChanged();
        }


        private void _propertyPanel_SizeChanged(object sender, EventArgs e)
        {
            // Height keeps 6 pixels below the panel, for example a panel at Y 22 with height 100
            // gives 128.
            Height = _propertyPanel.Height + _propertyPanel.Location.Y + 6;
        }


        public override bool CheckAndShowErrors()
        {
            return PropertyUtil.CheckAllProperties(_propertyPanel.Controls);
        }
    }
}
