/*
 * Creates a fresh string ObservableBox and two Moq string observers before each test, so no test
 * sees another test's subscriptions or recorded calls.
 */
using System;
using Moq;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Controller {
    [TestFixture]
    public class ObservableBoxTest {
        private ObservableBox<string> _box;
        private Mock<IObserver<string>> _observerMock1;
        private Mock<IObserver<string>> _observerMock2;

        [SetUp]
        public void SetUp() {
            _box = new ObservableBox<string>();
            _observerMock1 = new Mock<IObserver<string>>();
            _observerMock2 = new Mock<IObserver<string>>();
        }
    }
}
