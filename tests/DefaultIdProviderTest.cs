/*
 * Checks DefaultIdProvider: ids start at zero and count up, ids marked used are skipped, and Reset
 * clears both the counter and the used marks.
 */
using NUnit.Framework;

namespace DorveRix.ZaldaTor {
    public class DefaultIdProviderTest {
        private DefaultIdProvider _defaultIdProvider;

        [SetUp]
        public void SetUp() {
            _defaultIdProvider = new DefaultIdProvider();
        }

        [Test]
        public void TestNewId() {
            Assert.AreEqual(0, _defaultIdProvider.NewId());
            Assert.AreEqual(1, _defaultIdProvider.NewId());
        }

        [Test]
        public void TestMarkUsed() {
            // Marking 1 ahead of time makes the provider hand out 0, skip 1, then issue 2 and 3.
            _defaultIdProvider.MarkUsed(1);
            Assert.AreEqual(0, _defaultIdProvider.NewId());
            Assert.AreEqual(2, _defaultIdProvider.NewId());
            Assert.AreEqual(3, _defaultIdProvider.NewId());
        }

        [Test]
        public void TestReset() {
            _defaultIdProvider.MarkUsed(1);
            _defaultIdProvider.NewId();
            _defaultIdProvider.NewId();
            // After Reset, id 1 is issued again, which shows the earlier used mark was cleared
            // too.
            _defaultIdProvider.Reset();
            Assert.AreEqual(0, _defaultIdProvider.NewId());
            Assert.AreEqual(1, _defaultIdProvider.NewId());
        }
    }
}
