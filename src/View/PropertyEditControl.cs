/*
 * Abstract panel for editing one property: subclasses bind a Property, validate it through
 * CheckAndShowErrors, and call raiseValueChanged so that subscribers learn of edits.
 */
using System;
using System.Windows.Forms;
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.View
{
    public abstract class PropertyEditControl : Panel
    {
        public delegate void ValueChangedEventHandler(object sender, EventArgs eventArgs);
        public event ValueChangedEventHandler ValueChanged;

        private ITextProvider _textProvider;

        public PropertyEditControl(ITextProvider textProvider) 
        {
            _textProvider = textProvider;
        }

        protected void raiseValueChanged()
        {
            // Checking for null first skips raising the event when nobody has subscribed.
            if (ValueChanged != null) { ValueChanged(this, new EventArgs()); }
        }

        public abstract Property Property { get; set; }

        public abstract bool CheckAndShowErrors();

        protected ITextProvider TextProvider { get { return _textProvider; } }
    }
}
