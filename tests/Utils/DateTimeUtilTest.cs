/*
 * Tests DateTimeUtil conversions between milliseconds, tick counts, and seconds strings written
 * with a comma as decimal separator and one decimal place.
 */
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Utils {
	[TestFixture]
	class DateTimeUtilTest {
		
		[Test]
		public void TestMillisecondsToStringWithOneDecimalPlace() {
			Assert.AreEqual("1,0", DateTimeUtil.MillisecondsToStringWithOneDecimalPlace(1000));
			Assert.AreEqual("10,0", DateTimeUtil.MillisecondsToStringWithOneDecimalPlace(10000));
			Assert.AreEqual("0,1", DateTimeUtil.MillisecondsToStringWithOneDecimalPlace(100));
			// Tenths are rounded half up: 50 ms gives 0,1 while 49 ms gives 0,0.
			Assert.AreEqual("0,1", DateTimeUtil.MillisecondsToStringWithOneDecimalPlace(50));
			Assert.AreEqual("0,0", DateTimeUtil.MillisecondsToStringWithOneDecimalPlace(49));
			Assert.AreEqual("0,0", DateTimeUtil.MillisecondsToStringWithOneDecimalPlace(0));
		}
		
		[Test]
		public void TestSecondsStringToMilliseconds() {
			Assert.AreEqual(1000, DateTimeUtil.SecondsStringToMilliseconds("1,0"));
			Assert.AreEqual(10000, DateTimeUtil.SecondsStringToMilliseconds("10,0"));
			Assert.AreEqual(100, DateTimeUtil.SecondsStringToMilliseconds("0,1"));
			Assert.AreEqual(0, DateTimeUtil.SecondsStringToMilliseconds("0,0"));
		}
		
		[Test]
		public void TestTicksToMilliseconds() {
			// 10000 ticks make one millisecond, and 9999 ticks become 0, so the leftover ticks are
			// dropped rather than rounded.
			Assert.AreEqual(1, DateTimeUtil.TicksToMilliseconds(10000));
			Assert.AreEqual(0, DateTimeUtil.TicksToMilliseconds(9999));
			Assert.AreEqual(0, DateTimeUtil.TicksToMilliseconds(0));
		}
	}
}
