/*
 * Edits a string property as one row with a caption label and a text box, plus an error label
 * shown below it when validation fails. Every text change is written straight into the property,
 * but ValueChanged is raised only when the text differs from the last reported text.
 * CheckAndShowErrors validates and rebuilds the error display only when the result changed. The
 * height stays at 28 pixels or grows to fit the error label, with a flag that guards against
 * re-entry from its own SizeChanged handler.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DorveRix.ZaldaTor.Utils;
using DorveRix.ZaldaTor.Model;
using log4net;

namespace DorveRix.ZaldaTor.View
{
	public class StringPropertyEditControl : PropertyEditControl, IAlignable
	{
        private static readonly ILog log = LogManager.GetLogger(typeof(StringPropertyEditControl));

		public override Property Property
		{
			get
			{
				return _property;
			}
			set
			{
				// The cast requires an AtomicProperty<string>. Assigning the box's text fires
				// TextChanged when the text differs, which writes it back and may raise
				// ValueChanged.
				_property = (AtomicProperty<string>)value;
				this._textBox.Text = _property.Value;
			}
		}

        public int[] AlignmentValues
        {
            // The text box's left edge is the single alignment value this row reports.
            get { return new int[] { _textBox.Location.X }; }
            set
            {
                // Remembered so that createView places the box at the same x if the view is built
                // again.
                _lastXAlignment = value[0];
                AlignmentUtil.MoveControlHorizontally(this._textBox, value[0]);
            }
        }

		private AtomicProperty<string> _property;

		private CheckResult _lastCheckResult;

		private Label _label;

		private TextBox _textBox;

		private Label _errorMessageLabel;

        private bool _updatingHeight = false;

        private int? _lastXAlignment;

        private string _lastCommittedValue;

        private const int HEIGHT_WITHOUT_ERROR_MESSAGE = 28;

        public StringPropertyEditControl(AtomicProperty<string> property, ITextProvider textProvider) : base(textProvider)
		{
			_property = property;
			_label = new Label();
			_textBox = new TextBox();
			_errorMessageLabel = null;
			_lastCheckResult = null;
            _lastXAlignment = null;
            _lastCommittedValue = null;

            SizeChanged += new EventHandler(StringPropertyEditControl_SizeChanged);
            _textBox.LostFocus += new EventHandler(_textBox_LostFocus);
            _textBox.TextChanged += new EventHandler(_textBox_TextChanged);

			createView();
		}

		private void createView()
		{
			this.Controls.Clear();
			this.Controls.Add(_label);
			this.Controls.Add(_textBox);
            this.Height = HEIGHT_WITHOUT_ERROR_MESSAGE;

            // layout label
			_label.AutoSize = true;
			_label.Location = new Point(3, 7);
			_label.Text = TextProvider.GetText(_property.Key);

            // layout textBox
			_textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			// Until an alignment arrives, the box starts 6 pixels right of the auto-sized label.
			int textBoxXPosition = _lastXAlignment.HasValue ? _lastXAlignment.Value : (_label.Location.X + _label.Size.Width + 6);
            _textBox.Location = new Point(textBoxXPosition, 4);
			// The box fills the rest of the row and leaves 5 pixels on the right.
			_textBox.Size = new Size(this.ClientSize.Width - _textBox.Location.X - 5, 20);
			_textBox.Text = _property.Value;
            _textBox.Enabled = _property.Editable;
		}

        private void _textBox_TextChanged(object sender, EventArgs e)
		{
			_property.Value = _textBox.Text;
            // _lastCommittedValue starts null, so the first change is always reported. Repeating
            // the same text, such as the Property setter assigning what the user already typed,
            // raises nothing.
            if (!_textBox.Text.Equals(_lastCommittedValue))
            {
                _lastCommittedValue = _textBox.Text;
                raiseValueChanged();
            }
		}

        private void _textBox_LostFocus(object sender, EventArgs e)
        {
        }

        private void StringPropertyEditControl_SizeChanged(object sender, EventArgs e)
        {
            if(_errorMessageLabel != null)
            {
                _errorMessageLabel.Size = new Size(ClientSize.Width, _errorMessageLabel.Size.Height);
                _errorMessageLabel.MaximumSize = new Size(ClientSize.Width, 0);
                // updateHeight resizes this control, which re-enters this handler; the flag stops
                // that loop.
                if (!_updatingHeight)
                {
                    updateHeight();
                }
            }
        }

		private void updateView(CheckResult checkResult)
		{
			// Any earlier error label is removed first, so at most one ever exists.
			if(_errorMessageLabel != null)
			{
				_errorMessageLabel.Visible = false;
				this.Controls.Remove(_errorMessageLabel);
				_errorMessageLabel = null;
			}

			if(checkResult == null || checkResult.CheckWasOk)
			{
                BackColor = SystemColors.Control;
			}
			else
			{
				_errorMessageLabel = new Label();
				this.Controls.Add(_errorMessageLabel);
				_errorMessageLabel.AutoSize = true;
                // A maximum height of 0 leaves the height free and caps only the width, so the
                // auto-sized label wraps long messages onto more lines.
                _errorMessageLabel.MaximumSize = new Size(ClientSize.Width, 0);
                _errorMessageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                _errorMessageLabel.Size = new Size(ClientSize.Width, _errorMessageLabel.Size.Height);
				_errorMessageLabel.Location = new Point(3, _textBox.Location.Y + _textBox.Size.Height + 3);
				_errorMessageLabel.Text = TextProvider.GetText(checkResult.ErrorMessageKey, checkResult.ErrorMessageParams);

				BackColor = Color.Red;
			}

            updateHeight();

		}

        private void updateHeight()
        {
            _updatingHeight = true;
            if (_errorMessageLabel == null)
            {
                Size = new Size(Size.Width, HEIGHT_WITHOUT_ERROR_MESSAGE);
            }
            else
            {
                // The label sits at y 27, which is the box top 4 plus its height 20 plus 3. The
                // total of 34 plus the label height leaves a little space below it.
                Size = new Size(Size.Width, 6 + 20 + 8 + _errorMessageLabel.Size.Height);
            }
            _updatingHeight = false;
        }


		public override bool CheckAndShowErrors()
		{
			// Syncs the property from the box first, so the check sees the current text.
			_property.Value = _textBox.Text;

			CheckResult checkResult = _property.Check();

			// Before any earlier result exists, only a failing check changes the view. After that,
			// any differing result rebuilds it. Example: a failure followed by success calls
			// updateView with the ok result, which removes the error label.
			if ((_lastCheckResult == null && !checkResult.CheckWasOk)
				|| (_lastCheckResult != null && !_lastCheckResult.Equals(checkResult)))
			{
				// result changed since last check
				updateView(checkResult);
			}

			_lastCheckResult = checkResult;

			return checkResult.CheckWasOk;
		}
    }
}
