/*
 * An edit control for a choice property: a top row holds a label and a drop-down list of the
 * choice values, and below it sits one edit control per contained property, built by the factory
 * and stacked by a RowLayouter. When the user commits a selection, the new index is written to the
 * property and ValueChanged is raised. Value changes from the child controls are forwarded the
 * same way. The rows are rebuilt only when Property is assigned with a selected index that differs
 * from the one they were built for.
 */
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorveRix.ZaldaTor.View
{
    public class ChoicePropertyEditControl :
        PropertyEditControl, IAlignable
    {
        private EditControlFactory _editControlFactory;

        private ChoiceProperty _property;
        public override Property Property
        {
            get
            {
                return _property;
            }
            set
            {
                _property = (ChoiceProperty)value;
                // If the index matches the one the rows were built for, the rows are kept and only
                // their values are refreshed. A selection committed by the user does not update
                // _lastSelectedIndex, so the next assignment after it takes the rebuild branch.
                if (_lastSelectedIndex == _property.SelectedIndex)
                {
                    PropertyUtil.UpdateControls(this.Controls, _property.ContainedProperties);
                }
                else
                {
                    _comboBox.SelectionChangeCommitted -= _selectionChangeCommittedHandler;
                    _comboBox.SelectedIndex = _property.SelectedIndex;
                    _comboBox.SelectionChangeCommitted += _selectionChangeCommittedHandler;
                    _lastSelectedIndex = _property.SelectedIndex;
                    updateView();
                }
                // Setting Height twice ends at the same size but makes the control process
                // resizing.
                this.Height += 1;
                this.Height -= 1;
            }
        }

        private Label _label;
        private Panel _choicePanel;
        private ComboBox _comboBox;

        private RowLayouter _rowLayouter;
        
        private EventHandler _selectionChangeCommittedHandler;
        private int _lastSelectedIndex;

        public int[] AlignmentValues
        {
            get
            {
                // The combo box is a child of _choicePanel, not a direct child of this control, so
                // its left edge is merged in separately.
                int[] values = AlignmentUtil.AggregateMaximum(this.Controls);
                return AlignmentUtil.ComputeMaximum(values,
                    new int[] { _comboBox.Location.X });
            }
            set
            {
                AlignmentUtil.UpdateAll(this.Controls, value);
                // Only value[0] positions the combo box, so the array needs at least one element.
                AlignmentUtil.MoveControlHorizontally(_comboBox,value[0]);
            }
        }
        public ChoicePropertyEditControl(ChoiceProperty property,
            ITextProvider textProvider,
            EditControlFactory editControlFactory)
            : base(textProvider)
        {
            _property = property;
            _editControlFactory = editControlFactory;

            _label = new Label();
            _comboBox = new ComboBox();
            _choicePanel = new Panel();
            _choicePanel.Controls.Add(_label);
            _choicePanel.Controls.Add(_comboBox);
            _choicePanel.Height = 30;
            _choicePanel.BackColor = SystemColors.Control;

            _label.AutoSize = true;
            _label.Location = new System.Drawing.Point(3, 7);
            _label.TabIndex = 0;
            _label.Text = TextProvider.GetText(_property.Key);

            _comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The combo box starts 3 pixels after the label's right edge: a label at x 3 with a
            // width of 50 puts it at x 56.
            _comboBox.Location = new System.Drawing.Point(_label.Location.X + _label.Size.Width + 3, 4);
            _comboBox.Width = this.ClientSize.Width - _comboBox.Location.X - 3;
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Items follow the order of ChoiceValues, so a combo box index is the same as a
            // SelectedIndex.
            foreach (string choiceValue in _property.ChoiceValues)
            {
                _comboBox.Items.Add(textProvider.GetText(
                    PropertyKeys.TransactionStepProperty_choice_ + choiceValue));
            }
            _comboBox.SelectedIndex = _property.SelectedIndex;
            // This records which selection the current rows were built for.
            _lastSelectedIndex = _property.SelectedIndex;
            // The delegate is kept in a field so the Property setter can detach and reattach the
            // same instance.
            _selectionChangeCommittedHandler = new EventHandler(_comboBox_SelectionChangeCommitted);
            _comboBox.SelectionChangeCommitted += _selectionChangeCommittedHandler;

            _rowLayouter = new RowLayouter(this, true);
            updateView();
        }

        private void updateView()
        {
            // The panel is cleared and refilled in order: the choice row first, then a new edit
            // control for each contained property.
            _rowLayouter.ClearPanel();
            _rowLayouter.AddControl(_choicePanel);
            foreach (var containedProperty in _property.ContainedProperties)
            {
                var editControl = _editControlFactory.CreateEditControl(containedProperty);
                // Changes in each child control are raised again as this control's own
                // ValueChanged.
                editControl.ValueChanged += editControl_ValueChanged;
                _rowLayouter.AddControl(editControl);
            }

            _rowLayouter.UpdateControlLocations();
        }

        private void editControl_ValueChanged(object sender, EventArgs eventArgs)
        {
            raiseValueChanged();
        }

        private void _comboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Only the index is stored here; the rows stay as they are until Property is assigned
            // again.
            _property.SelectedIndex = _comboBox.SelectedIndex;
            raiseValueChanged();
        }

        public override bool CheckAndShowErrors()
        {
            return PropertyUtil.CheckAllProperties(this.Controls);
        }
    }
}
