/*
 * Unit tests for VariableManager, which stores named variables and substitutes ${name}
 * placeholders in plain strings and in ElementIdentifier attribute values. SetUp creates a new
 * manager before each test, so variables set in one test never reach another.
 */
using System.Collections.Generic;
using DorveRix.ZaldaTor.Model;
using NUnit.Framework;

namespace DorveRix.ZaldaTor.Utils {
    public class VariableManagerTest {

        private VariableManager _variableManager;

        [SetUp]
        public void SetUp() {
            _variableManager = new VariableManager();
        }

        [Test]
        public void TestSetVariable() {            
            // Setting a name that already exists overwrites its value instead of failing on a
            // duplicate key.
            _variableManager.SetVariable("testName", "testValue");
            Assert.AreEqual("testValue", _variableManager.Variables["testName"]);
            _variableManager.SetVariable("testName", "newValue");
            Assert.AreEqual("newValue", _variableManager.Variables["testName"]);
        }

        [Test]
        public void TestReplacePlaceholdersSunshine() {
            _variableManager.SetVariable("testName1", "testValue1");
            _variableManager.SetVariable("testName2", "testValue2");
            
            Assert.AreEqual("-testValue1-", _variableManager.ReplacePlaceholders("-${testName1}-"));
            Assert.AreEqual("-testValue2-", _variableManager.ReplacePlaceholders("-${testName2}-"));
            // Every placeholder in a string is replaced, not just the first.
            Assert.AreEqual("-testValue1-testValue2-", _variableManager.ReplacePlaceholders("-${testName1}-${testName2}-"));
        }

        [Test]
        public void TestReplacePlaceholdersSpecialCases() {
            _variableManager.SetVariable("testName", "testValue");
            _variableManager.SetVariable("testName1", "testValue1");

            // Unknown names, text without ${, and unclosed placeholders are all left exactly as
            // written.
            Assert.AreEqual("-${testNameNotThere}-", _variableManager.ReplacePlaceholders("-${testNameNotThere}-"));
            Assert.AreEqual("-testName-", _variableManager.ReplacePlaceholders("-testName-"));
            Assert.AreEqual("-${testName-", _variableManager.ReplacePlaceholders("-${testName-"));
            // A closed placeholder is still replaced when an unclosed one follows it.
            Assert.AreEqual("-testValue-${testName1", _variableManager.ReplacePlaceholders("-${testName}-${testName1"));
            Assert.AreEqual("-${", _variableManager.ReplacePlaceholders("-${"));
            // Only the inner ${testName} is a complete placeholder, so it becomes testValue and
            // the leading ${ stays as text.
            Assert.AreEqual("-${testValue-", _variableManager.ReplacePlaceholders("-${${testName}-"));
            Assert.AreEqual("testValue-", _variableManager.ReplacePlaceholders("${testName}-"));
        }

        [Test]
        public void TestReplacePlaceholdersInElementIdentifierWithAttributeNamesDifferingInCase() {
            _variableManager.SetVariable("testName", "testValue");
            // The two attribute keys differ only in case. The test expects the lowercase id entry,
            // which holds the placeholder, to read back as testValue after replacement.
            IDictionary<string, string> attributes = new Dictionary<string, string> { { "ID", "first" }, { "id", "${testName}" } };

            ElementIdentifier replaced = _variableManager.ReplacePlaceholders(new ElementIdentifier("a", attributes));
            Assert.AreEqual("testValue", replaced.GetAttributeValue("id"));
        }
    }
}
