/*
 * Unit tests for AlignmentUtil, which works on integer arrays of alignment values held by
 * controls. A mock control holding a settable array stands in for alignable controls. The tests
 * cover moving a control horizontally, element-wise maxima of equal and unequal length arrays, the
 * maximum over a control collection, pushing one array into every control, and adding a delta to
 * each element.
 */
using System.Windows.Forms;
using System.Drawing;

using NUnit.Framework;

using DorveRix.ZaldaTor.View;

namespace DorveRix.ZaldaTor.Utils {
	/// <summary>
	/// Minimal IAlignable control that only stores its values, so a test can read back what
	/// AlignmentUtil wrote.
	/// </summary>
	public class AlignableControlMock : Control, IAlignable {

		private int[] _alignmentValues;
		
		public AlignableControlMock(int[] alignmentValues) {
			this._alignmentValues = alignmentValues;
		}
		
		public int[] AlignmentValues {
			get { return _alignmentValues; }
			set { _alignmentValues = value; }
		}
	}

	[TestFixture]
	public class AlignmentUtilTest {
		
		[Test]
		public void TestMoveControlHorizontally() {
			Control control = new Control();
			control.Location = new Point(0, 0);
			control.Size = new Size(2, 2);
			
			// The right edge stays at x=2: argument 1 gives location 1 and width 1, and argument 0
			// then gives location 0 and width 2, so the argument sets the left edge rather than
			// adding to it.
			AlignmentUtil.MoveControlHorizontally(control, 1);
			Assert.AreEqual(new Size(1, 2), control.Size);
			Assert.AreEqual(new Point(1, 0), control.Location);
			
			AlignmentUtil.MoveControlHorizontally(control, 0);
			Assert.AreEqual(new Size(2, 2), control.Size);
			Assert.AreEqual(new Point(0, 0), control.Location);
		}
		
		[Test]
		public void TestComputeMaximumSameLength() {
			Assert.That(new int[] {2, 2}, Is.EqualTo(AlignmentUtil.ComputeMaximum(new int[] {1, 2}, new int[] {2, 1})));
			Assert.That(new int[] {2, 2}, Is.EqualTo(AlignmentUtil.ComputeMaximum(new int[] {2, 1}, new int[] {1, 2})));
		}
		
		[Test]
		public void TestComputeMaximumDifferentLength() {
			// Past the end of the shorter array, the longer array's values are kept: {1,2,3} and
			// {2} give {2,2,3} in either order.
			int[] a = new int[] {1, 2, 3};
			int[] b = new int[] {2};
			int[] result = new int[] {2, 2, 3};
			
			Assert.That(result, Is.EqualTo(AlignmentUtil.ComputeMaximum(a, b)));
			Assert.That(result, Is.EqualTo(AlignmentUtil.ComputeMaximum(b, a)));
		}
		
		[Test]
		public void TestComputeMaximumBorderCases() {
			// An empty array leaves the other array's length and values as the result.
			Assert.That(new int[] {}, Is.EqualTo(AlignmentUtil.ComputeMaximum(new int[] {}, new int[] {})));
			Assert.That(new int[] {1}, Is.EqualTo(AlignmentUtil.ComputeMaximum(new int[] {}, new int[] {1})));
			Assert.That(new int[] {1}, Is.EqualTo(AlignmentUtil.ComputeMaximum(new int[] {1}, new int[] {})));
		}
		
		[Test]
		public void TestAggregateMaximum() {
			Control parent = new Control();
			AlignableControlMock control1 = new AlignableControlMock(new int[] {1, 2});
			AlignableControlMock control2 = new AlignableControlMock(new int[] {2, 1});
			
			parent.Controls.Add(control1);
			parent.Controls.Add(control2);
			
			// The element-wise maximum of {1,2} and {2,1} over both children is {2,2}.
			Assert.That(new int[] {2, 2}, Is.EqualTo(AlignmentUtil.AggregateMaximum(parent.Controls)));
		}
		
		[Test]
		public void TestUpdateAll() {
			Control parent = new Control();
			AlignableControlMock control1 = new AlignableControlMock(new int[] {1, 2});
			AlignableControlMock control2 = new AlignableControlMock(new int[] {2, 1});
			
			parent.Controls.Add(control1);
			parent.Controls.Add(control2);
			
			AlignmentUtil.UpdateAll(parent.Controls, new int[] {2, 2});
			Assert.That(new int[] {2, 2}, Is.EqualTo(control1.AlignmentValues));
			Assert.That(new int[] {2, 2}, Is.EqualTo(control2.AlignmentValues));
		}

		[Test]
		public void TestApplyDeltaPositive() {
			Assert.That(new int[] { 2, 3, 4 }, Is.EqualTo(AlignmentUtil.ApplyDelta(new int[] { 1, 2, 3 }, 1)));
		}
		
		[Test]
		public void TestApplyDeltaNegative() {
			// The same delta goes to every element, so -1 turns {1,2,3} into {0,1,2}.
			Assert.That(new int[] { 0, 1, 2 }, Is.EqualTo(AlignmentUtil.ApplyDelta(new int[] { 1, 2, 3 }, -1)));
		}
		
		[Test]
		public void TestApplyDeltaEmpty() {
			Assert.That(new int[] {}, Is.EqualTo(AlignmentUtil.ApplyDelta(new int[] {}, -1)));
		}
	}
}
