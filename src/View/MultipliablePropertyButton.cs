/*
 * Image panel that acts as a button: pressing darkens it, releasing restores its colour, and a
 * click calls the supplied delegate with the list index it was built for.
 */
using System.Drawing;
using System.Windows.Forms;
using DorveRix.ZaldaTor.resources;


namespace DorveRix.ZaldaTor.View
{

    public class MultipliablePropertyButton : CenteredImagePanel
    {

        /// <summary>
        /// Callback receiving the index of the entry whose button was clicked.
        /// </summary>
        public delegate void ModifyDelegate(int index);

        private ModifyDelegate _modifyDelegate;
        private Color _defaultBackColor;
        private int _indexInList;

        public MultipliablePropertyButton(Image imageToDraw, ModifyDelegate modifyDelegate, int indexInList)
            : base(imageToDraw, 3)
        {
            // The base colour is captured here so MouseUp can restore it after MouseDown darkens
            // it.
            _defaultBackColor = BackColor;
            _modifyDelegate = modifyDelegate;
            _indexInList = indexInList;
            
            MouseDown += new MouseEventHandler(MultipliablePropertyButton_MouseDown);
            MouseUp += new MouseEventHandler(MultipliablePropertyButton_MouseUp);
            MouseClick += new MouseEventHandler(MultipliablePropertyButton_MouseClick);
        }


        private void MultipliablePropertyButton_MouseClick(object sender, MouseEventArgs e)
        {
            // The index is fixed at construction, so after the list changes the buttons must be
            // recreated to carry correct indexes.
            _modifyDelegate.Invoke(_indexInList);
        }


        private void MultipliablePropertyButton_MouseUp(object sender, MouseEventArgs e)
        {
            BackColor = _defaultBackColor;
        }

        private void MultipliablePropertyButton_MouseDown(object sender, MouseEventArgs e)
        {
            BackColor = SystemColors.ControlDark;
        }
    }
}
