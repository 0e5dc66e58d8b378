using System.Drawing;
using System.Windows.Forms;
using DorveRix.ZaldaTor.View;

namespace DorveRix.ZaldaTor.Utils
{
    /// <summary>
    /// Helps to align Controls on the GUI 
    /// </summary>
    public class AlignmentUtil
    {        
        public static void MoveControlHorizontally(Control control, int newX)
        {
            Point pos = control.Location;

            int widthChange = newX - pos.X;
            Point newPosition = new Point(newX, pos.Y);

            // The width shrinks by as much as the left edge moves, so the right edge stays put.
            // For example, X 10, width 100 and newX 30 give width 80 with the right edge still at
            // 110.
            control.Width = control.Width - widthChange;
            control.Location = newPosition;
        }

        /// <summary>
        /// Computes control coordinates for second parameter 
        /// by applying the following rule for each item:<br/>
        /// - If list item 1 > list item 2 -> change to item 1 (and vice versa) (for all items)<br/>
        /// - If list 1 or list 2 is empty -> take values from another list<br/>
        /// - If list 1 and 2 do not have the same size -> expand/cut list with no loss of relative positions
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static int[] ComputeMaximum(int[] list1, int[] list2)
        {
            int[] biggerList, smallerList;
            int resultSize;
            if (list1.Length > list2.Length)
            {
                resultSize = list1.Length;
                biggerList = list1;
                smallerList = list2;
            }
            else
            {
                resultSize = list2.Length;
                biggerList = list2;
                smallerList = list1;
            }

            int[] resultList = new int[resultSize];
            for (int i = 0; i < resultSize; i++)
            {
                // This takes the element-wise maximum, and past the end of the shorter list the
                // longer list's value is used. For example, [5,20] and [10] give [10,20]. With
                // equal lengths, list2 counts as the bigger list.
                if (i < smallerList.Length && smallerList[i] > biggerList[i])
                {
                    resultList[i] = smallerList[i];
                }
                else
                {
                    resultList[i] = biggerList[i];
                }
            }
            return resultList;
        }

        /// <summary>
        /// Computes alignment values for list in following way:<br/>
        /// - For each list element apply 
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static int[] AggregateMaximum(Control.ControlCollection list)
        {
            // Starting from an empty array means the first IAlignable's values are taken as they
            // are. With no IAlignable the result stays empty.
            int[] resultList = new int[0];
            foreach (Control c in list)
            {
                if (c is IAlignable) {
                    resultList = ComputeMaximum(((IAlignable)c).AlignmentValues, resultList);
                }                
            }
            return resultList;
        }
        
        public static void UpdateAll(Control.ControlCollection list, int[] values)
        {
            foreach (Control c in list)
            {
                if (c is IAlignable)
                {
                    ((IAlignable)c).AlignmentValues = values;
                }                
            }            
        }

        public static int[] ApplyDelta(int[] values, int delta)
        {
            int[] resultList = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // A new array is returned and the input is left unchanged. For example, [3,7] with
                // delta 2 gives [5,9].
                resultList[i] = values[i] + delta;
            }
            return resultList;
        }
    }
}
