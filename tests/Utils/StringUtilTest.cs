/*
 * Unit tests for StringUtil's text helpers. They cover blank checks, truncation to 50 characters,
 * trimming and comparison that tolerate null, and formatting a DateTime as an XML Schema dateTime
 * string. The private concatAs helper builds runs of 'a' so that each test works with exact string
 * lengths.
 */
using System;
using System.Text;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Utils
{
    [TestFixture]
    public class StringUtilTest {

        [Test]
        public void TestIsEmptyTrue() {
            // Null, empty and whitespace-only strings, including a lone tab, all count as empty.
            Assert.IsTrue(StringUtil.IsEmpty(null));
            Assert.IsTrue(StringUtil.IsEmpty(""));
            Assert.IsTrue(StringUtil.IsEmpty(" "));
            Assert.IsTrue(StringUtil.IsEmpty("\t"));
        }

        [Test]
        public void TestIsEmptyFalse() {
            Assert.IsFalse(StringUtil.IsEmpty("a"));
        }

        [Test]
        public void TestTrimTo50Over50() {
            // Input longer than 50 characters is cut to 46 characters plus " ...", which is 50 in
            // total. So 51 a's and 100 a's both give the same result.
            string over50 = concatAs(51);
            string over100 = concatAs(100);
            string expected = concatAs(46) + " ...";
            Assert.AreEqual(expected, StringUtil.TrimTo50(over50));
            Assert.AreEqual(expected, StringUtil.TrimTo50(over100));
        }

        /// <summary>
        /// Returns count 'a' characters; a count of zero gives an empty string.
        /// </summary>
        private String concatAs(int count) {
            StringBuilder concat = new StringBuilder();
            for (int i = 0; i < count; i++) {
                concat.Append('a');
            }
            return concat.ToString();
        }

        [Test]
        public void TestTrimTo50Under50() {
            string under50 = this.concatAs(49);
            // Strings of 50 characters or fewer, the empty string included, come back unchanged.
            Assert.AreEqual(under50, StringUtil.TrimTo50(under50));
            Assert.AreEqual("", StringUtil.TrimTo50(""));
        }

        [Test]
        public void TestTrimTo50Exactly50() {
            string exactly50 = this.concatAs(50);
            Assert.AreEqual(exactly50, StringUtil.TrimTo50(exactly50));
        }

        [Test]
        public void TestTrimAllowingNull_null() {
            // Null passes through as null instead of throwing.
            Assert.IsNull(StringUtil.TrimAllowingNull(null));
        }

        [Test]
        public void TestTrimAllowingNull_notNull() {
            Assert.AreEqual("a", StringUtil.TrimAllowingNull(" a "));
        }

        [Test]
        public void TestEqualsAllowingNull_null() {
            // Two nulls are equal, and null never equals a non-null string, whether or not case is
            // ignored.
            Assert.IsTrue(StringUtil.EqualsAllowingNull(null, null, false));
            Assert.IsFalse(StringUtil.EqualsAllowingNull("a", null, false));
            Assert.IsFalse(StringUtil.EqualsAllowingNull(null, "b", false));

            Assert.IsTrue(StringUtil.EqualsAllowingNull(null, null, true));
            Assert.IsFalse(StringUtil.EqualsAllowingNull("a", null, true));
            Assert.IsFalse(StringUtil.EqualsAllowingNull(null, "b", true));
        }

        [Test]
        public void TestEqualsAllowingNull_ignoreCase() {
            Assert.IsTrue(StringUtil.EqualsAllowingNull("a", "A", true));
            Assert.IsFalse(StringUtil.EqualsAllowingNull("b", "A", true));
        }

        [Test]
        public void TestEqualsAllowingNull_caseSensitive() {
            Assert.IsTrue(StringUtil.EqualsAllowingNull("A", "A", false));
            Assert.IsFalse(StringUtil.EqualsAllowingNull("a", "A", false));
            Assert.IsFalse(StringUtil.EqualsAllowingNull("b", "A", false));
        }

        [Test]
        public void TestDateToXsDateTimeString() {
            // The expected output has no fractional seconds and no time-zone suffix. The year is
            // written with four digits.
            Assert.AreEqual("1111-01-01T01:01:01", StringUtil.DateToXsDateTimeString(new DateTime(1111, 1, 1, 1, 1, 1)));
        }

    }
}
