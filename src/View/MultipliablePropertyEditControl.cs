/*
 * Edits a variable-length list of properties: each contained property gets a bordered entry panel
 * holding a '-' button (except for the first entry), an editor from the factory, and a '+' button.
 * The buttons change the model list and then rebuild every entry panel, because each button holds
 * a fixed index. Editor changes and list changes are both raised as this control's ValueChanged.
 * Assigning a new property reuses the editors when the count is unchanged and rebuilds them
 * otherwise.
 */
using System;
using System.Windows.Forms;
using DorveRix.ZaldaTor.resources;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Controller;
using DorveRix.ZaldaTor.Model;

namespace DorveRix.ZaldaTor.View
{
    public class MultipliablePropertyEditControl : PropertyEditControl, IAlignable
    {
        private MultipliableProperty _property;
        private RowLayouter _rowLayouter;
        private EditControlFactory _editControlFactory;

        public override Model.Property Property
        {
            get { return _property; }

            set
            {
                MultipliableProperty newProperty = value as MultipliableProperty;
                MultipliableProperty oldProperty = _property;

                _property = newProperty;
                
                // When the counts match, the existing editors are kept; they are found through the
                // Tag set in createEntryPanel and receive the new contained properties in the same
                // order.
                if (newProperty.ContainedProperties.Count == oldProperty.ContainedProperties.Count)
                {
                    int index = 0;
                    foreach (Control control in Controls)
                    {
                        if (control is Panel && control.Tag != null && control.Tag is PropertyEditControl)
                        {
                            ((PropertyEditControl)control.Tag).Property = newProperty.ContainedProperties[index];
                            index++;
                        }
                    }
                }
                else
                {
                    // When the count differs, all entry panels are rebuilt from the new list.
                    updateContent();
                }
            }
        }

        
        public int[] AlignmentValues
        {
            get
            {
                int[] alignmentMax = AlignmentUtil.AggregateMaximum(Controls);
                // The layouter margin (6) is applied as an offset, and the setter applies it
                // negated, so values move between this control's coordinates and those of its
                // children.
                return AlignmentUtil.ApplyDelta(alignmentMax, _rowLayouter.Margin);
            }

            set
            {
                int[] values = AlignmentUtil.ApplyDelta(value, -_rowLayouter.Margin);
                AlignmentUtil.UpdateAll(Controls, values);
            }
        }



        public MultipliablePropertyEditControl(MultipliableProperty multipliableProperty, ITextProvider textProvider, EditControlFactory editControlFactory)
            : base(textProvider)
        {            
            _property = multipliableProperty;
            _editControlFactory = editControlFactory;
            _rowLayouter = new RowLayouter(this, true);
            // This margin is also the offset used by AlignmentValues.
            _rowLayouter.Margin = 6;
            updateContent();
        }


        private void updateContent()
        {
            // Old entry panels are removed first so that a rebuild after a remove or an extend
            // does not leave stale entries with outdated indexes.
            _rowLayouter.ClearPanel();
            

            int index = 0;
            bool firstTime = true;
            foreach(Property property in _property.ContainedProperties)
            {
                // For example, with three properties the entries get indexes 0, 1 and 2; only 1
                // and 2 get a '-' button, so these buttons never remove the first entry.
                _rowLayouter.AddControl(createEntryPanel(property, !firstTime, index));
                firstTime = false;
                index++;
            }

            _rowLayouter.UpdateControlLocations();
        }



        /// <summary>
        /// Creates a panel containing an EditControl created with the factory and the '-' and '+' buttons to
        /// remove andd extend a specific element out of the list of multipliable properties.
        /// The entry panel has the specified index (starting with 0).
        /// </summary>
        /// <param name="property"></param>
        /// <param name="createMinus"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private Panel createEntryPanel(Property property, bool createMinus, int index)
        {
            Panel entryPanel = new AlignablePanel();
            entryPanel.BorderStyle = BorderStyle.FixedSingle;
            RowLayouter entryRowLayout = new RowLayouter(entryPanel, true);
            entryPanel.Padding = new Padding(3);  

            if (createMinus)
            {
                Panel removeMultipliableProperty = new MultipliablePropertyButton(resources.images.multipliablePropertyEditControl_minus, removePropertyAt, index);
                entryRowLayout.AddControl(removeMultipliableProperty);
            }

            PropertyEditControl curContainedEditControl = _editControlFactory.CreateEditControl(property);
            curContainedEditControl.ValueChanged += new ValueChangedEventHandler(propertyEditControl_ValueChanged);
            entryRowLayout.AddControl(curContainedEditControl);
            // The Tag lets the Property setter find the editor inside this panel.
            entryPanel.Tag = curContainedEditControl;

            Panel addMultipliableProperty = new MultipliablePropertyButton(resources.images.multipliablePropertyEditControl_plus, extendByPropertyAt, index);
            entryRowLayout.AddControl(addMultipliableProperty);

            return entryPanel;
        }


        private void propertyEditControl_ValueChanged(object sender, EventArgs eventArgs)
        {
            raiseValueChanged();
        }


        private void removePropertyAt(int index)
        {
            // After removing index 1 of three entries, the former entry 2 becomes index 1, which
            // is why all panels are rebuilt with fresh indexes.
            _property.ContainedProperties.RemoveAt(index);
            updateContent();
            raiseValueChanged();
        }


        private void extendByPropertyAt(int index)
        {
            // The model inserts the new entry after the given index; the rebuild then gives it its
            // own panel and buttons.
            _property.ExtendAfter(index);
            updateContent();
            raiseValueChanged();
        }


        public override bool CheckAndShowErrors()
        {
            // Validation is passed to the child controls, which hold the entry panels.
            return PropertyUtil.CheckAllProperties(Controls);
        }

    }


}
