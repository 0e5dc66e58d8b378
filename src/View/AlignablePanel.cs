/*
 * A panel whose alignment values are computed from its child controls by
 * AlignmentUtil.AggregateMaximum; values assigned to it are passed to those children through
 * UpdateAll.
 */
using DorveRix.ZaldaTor.Utils;
using System.Windows;
using System.Windows.Forms;

namespace DorveRix.ZaldaTor.View
{
    public class AlignablePanel :
        Panel, IAlignable
    {
        public int[] AlignmentValues
        {
            get
            {
                return AlignmentUtil.AggregateMaximum(this.Controls);
            }
            set
            {
                AlignmentUtil.UpdateAll(this.Controls, value);
            }
        }
    }
}
