/*
 * Unit tests for PropertyUtil, whose helpers copy, search, compare and convert lists of Property
 * objects and filter transaction steps. Each test builds its own properties from AtomicProperty
 * with a PeacefulChecker, ComposedProperty and MultipliableProperty, so the tests share no state.
 * The attribute tests use one shape: a MultipliableProperty whose rows are ComposedProperty
 * instances, each holding a name sub-property and a value sub-property. The dictionary conversions
 * read and write that shape.
 */
using DorveRix.ZaldaTor.Model;
using DorveRix.ZaldaTor.Model.TransactionSteps;
using NUnit.Framework;
using System.Collections.Generic;

namespace DorveRix.ZaldaTor.Utils {
    public class PropertyUtilTest {

        [Test]
        public void TestCopyPropertyListNotEmpty() {
            AtomicProperty<string> originalProperty1 = new AtomicProperty<string>("key1", "value1", new PeacefulChecker<string>());
            // Setting Editable to false on the first original lets the later check show that the
            // copy carries this flag over, not just the key and value.
            originalProperty1.Editable = false;
            Property originalProperty2 = new AtomicProperty<string>("key2", "value2", new PeacefulChecker<string>());
            IList<Property> originalPropertyList = new List<Property>();
            originalPropertyList.Add(originalProperty1);
            originalPropertyList.Add(originalProperty2);
            IList<Property> copiedPropertyList = PropertyUtil.CopyPropertyList(originalPropertyList);
            // The result must be a list object different from the input.
            Assert.AreNotSame(originalPropertyList, copiedPropertyList);
            Assert.AreEqual(2, copiedPropertyList.Count);
            // AreEqual paired with AreNotSame means each copied element is a new object that still
            // compares equal to its source, so changing a copy cannot change the original.
            Assert.AreEqual(originalProperty1, copiedPropertyList[0]);
            Assert.AreNotSame(originalProperty1, copiedPropertyList[0]);
            // This cast only succeeds because the copy keeps the concrete AtomicProperty<string>
            // type.
            Assert.IsFalse(((AtomicProperty<string>) copiedPropertyList[0]).Editable);
            Assert.AreEqual(originalProperty2, copiedPropertyList[1]);
            Assert.AreNotSame(originalProperty2, copiedPropertyList[1]);
        }

        [Test]
        public void TestCopyPropertyListEmpty() {
            IList<Property> originalPropertyList = new List<Property>();
            // An empty input must give an empty list, not null.
            IList<Property> copiedPropertyList = PropertyUtil.CopyPropertyList(originalPropertyList);
            Assert.AreEqual(0, copiedPropertyList.Count);
        }

        [Test]
        public void TestGetPropertyNotEmpty() {
            Property property1 = new AtomicProperty<string>("key1", "value1", new PeacefulChecker<string>());
            Property property2 = new AtomicProperty<string>("key2", "value2", new PeacefulChecker<string>());
            IList<Property> propertyList = new List<Property>();
            propertyList.Add(property1);
            propertyList.Add(property2);
            // AreSame requires the very instance stored in the list, so GetProperty returns a
            // reference and not a copy.
            Assert.AreSame(property1, PropertyUtil.GetProperty("key1", propertyList));
            Assert.AreSame(property2, PropertyUtil.GetProperty("key2", propertyList));
            // A key that is absent gives null rather than an exception.
            Assert.IsNull(PropertyUtil.GetProperty("key3", propertyList));
        }

        [Test]
        public void TestGetPropertyEmpty() {
            IList<Property> propertyList = new List<Property>();
            // With no elements to scan, the lookup still returns null.
            Assert.IsNull(PropertyUtil.GetProperty("key1", propertyList));
        }

        [Test]
        public void TestAttributesPropertyToDictionary() {
            // This is the row template: a composed property holding an attribute name and its
            // value as two keyed sub-properties.
            ComposedProperty attributeProperty =
                new ComposedProperty("transactionStepProperty_attribute");
            attributeProperty.ContainedProperties.Add(
                new AtomicProperty<string>("transactionStepProperty_attributeName",
                    "attr1", new PeacefulChecker<string>()));
            attributeProperty.ContainedProperties.Add(
                new AtomicProperty<string>("transactionStepProperty_value", "value1",
                    new PeacefulChecker<string>()));

            // The multipliable property starts with the template as its only row.
            MultipliableProperty attributesProperty =
                new MultipliableProperty("transactionStepProperty_attributes",
                    attributeProperty);

            // One row with attr1 and value1 gives a dictionary with the single entry attr1 ->
            // value1.
            IDictionary<string, string> attributesDictionary = PropertyUtil.AttributesPropertyToDictionary(attributesProperty);
            Assert.AreEqual(1, attributesDictionary.Count);
            Assert.AreEqual("value1", attributesDictionary["attr1"]);

            // ExtendAfter(0) inserts a second row at index 1 with the same sub-property keys. The
            // test then looks those keys up and sets them to attr2 and value2.
            attributesProperty.ExtendAfter(0);
            ComposedProperty attributeProperty2 = (ComposedProperty) attributesProperty.ContainedProperties[1];
            ((AtomicProperty<string>) attributeProperty2.GetContainedProperty(
                "transactionStepProperty_attributeName")).Value = "attr2";
            ((AtomicProperty<string>) attributeProperty2.GetContainedProperty(
                "transactionStepProperty_value")).Value = "value2";

            // The dictionary is rebuilt from the current rows on each call, so the new row now
            // appears.
            attributesDictionary = PropertyUtil.AttributesPropertyToDictionary(attributesProperty);
            Assert.AreEqual(2, attributesDictionary.Count);
            Assert.AreEqual("value1", attributesDictionary["attr1"]);
            Assert.AreEqual("value2", attributesDictionary["attr2"]);

            // the same attribute name in two rows: the later row holds
            ((AtomicProperty<string>) attributeProperty2.GetContainedProperty(
                "transactionStepProperty_attributeName")).Value = "attr1";
            // Trace: row 0 writes attr1 = value1, then row 1 writes attr1 = value2, which leaves
            // Count at 1.
            attributesDictionary = PropertyUtil.AttributesPropertyToDictionary(attributesProperty);
            Assert.AreEqual(1, attributesDictionary.Count);
            Assert.AreEqual("value2", attributesDictionary["attr1"]);
        }

        [Test]
        public void TestDictionaryToAttributesProperty() {
            ComposedProperty attributeProperty =
                new ComposedProperty("transactionStepProperty_attribute");
            attributeProperty.ContainedProperties.Add(
                new AtomicProperty<string>("transactionStepProperty_attributeName",
                    "attr1", new PeacefulChecker<string>()));
            attributeProperty.ContainedProperties.Add(
                new AtomicProperty<string>("transactionStepProperty_value", "value1",
                    new PeacefulChecker<string>()));

            MultipliableProperty attributesProperty =
                new MultipliableProperty("transactionStepProperty_attributes",
                    attributeProperty);

            // There are two entries here against the one existing template row.
            IDictionary<string, string> attributesDictionary = new Dictionary<string, string>();
            attributesDictionary.Add("key1", "value1");
            attributesDictionary.Add("key2", "value2");

            PropertyUtil.DictionaryToAttributesProperty(attributesDictionary, attributesProperty);
            // A count of 2 rather than 3 shows that the existing rows are replaced, not appended
            // to. The checks below expect the rows in the order key1, then key2.
            Assert.AreEqual(2, attributesProperty.ContainedProperties.Count);
            ComposedProperty attributeProperty1 = (ComposedProperty)attributesProperty.ContainedProperties[0];
            Assert.AreEqual("key1", ((AtomicProperty<string>)attributeProperty1.GetContainedProperty(
                "transactionStepProperty_attributeName")).Value);
            Assert.AreEqual("value1", ((AtomicProperty<string>)attributeProperty1.GetContainedProperty(
                "transactionStepProperty_value")).Value);
            ComposedProperty attributeProperty2 = (ComposedProperty)attributesProperty.ContainedProperties[1];
            Assert.AreEqual("key2", ((AtomicProperty<string>)attributeProperty2.GetContainedProperty(
                "transactionStepProperty_attributeName")).Value);
            Assert.AreEqual("value2", ((AtomicProperty<string>)attributeProperty2.GetContainedProperty(
                "transactionStepProperty_value")).Value);
        }

        [Test]
        public void TestAreStructureEquivalent() {
            // AreStructureEquivalent compares keys position by position and ignores values. Lists
            // of different length are never equivalent.
            IList<Property> list1 = new List<Property>();
            IList<Property> list2 = new List<Property>();

            // Two empty lists count as equivalent.
            Assert.IsTrue(PropertyUtil.AreStructureEquivalent(list1, list2));

            list1.Add(new AtomicProperty<string>("testKey1", "a", new PeacefulChecker<string>()));
            Assert.IsFalse(PropertyUtil.AreStructureEquivalent(list1, list2));

            list2.Add(new AtomicProperty<string>("testKey1", "b", new PeacefulChecker<string>()));
            // Same key at index 0 with values a and b is still equivalent, because values are not
            // compared.
            Assert.IsTrue(PropertyUtil.AreStructureEquivalent(list1, list2));

            list2.Add(new AtomicProperty<string>("testKey2", "b", new PeacefulChecker<string>()));
            Assert.IsFalse(PropertyUtil.AreStructureEquivalent(list1, list2));

            list1.Add(new AtomicProperty<string>("testKey2", "a", new PeacefulChecker<string>()));
            Assert.IsTrue(PropertyUtil.AreStructureEquivalent(list1, list2));

            list1.Add(new AtomicProperty<string>("testKey1", "a", new PeacefulChecker<string>()));
            // Lists of 3 and 2 entries are not equivalent, even though the first two keys match.
            Assert.IsFalse(PropertyUtil.AreStructureEquivalent(list1, list2));

            list2.Add(new AtomicProperty<string>("testKey1", "b", new PeacefulChecker<string>()));
            Assert.IsTrue(PropertyUtil.AreStructureEquivalent(list1, list2));

            list1.Add(new AtomicProperty<string>("testKeyA", "a", new PeacefulChecker<string>()));
            Assert.IsFalse(PropertyUtil.AreStructureEquivalent(list1, list2));

            list2.Add(new AtomicProperty<string>("testKeyB", "b", new PeacefulChecker<string>()));
            // Both lists have 4 entries, but index 3 holds testKeyA against testKeyB, so they are
            // not equivalent.
            Assert.IsFalse(PropertyUtil.AreStructureEquivalent(list1, list2));
        }

        [Test]
        public void TestFilterOutManualPauses() {
            IList<TransactionStep> stepList = new List<TransactionStep>();
            // FilterOutManualPauses returns the steps that are not ManualPauseStep instances. The
            // input list keeps every step.
            IList<TransactionStep> manualPausesList = PropertyUtil.FilterOutManualPauses(stepList);
            Assert.AreEqual(0, stepList.Count);
            Assert.AreEqual(0, manualPausesList.Count);

            stepList.Add(new OpenUrlStep(0, "someName", "someUrl"));
            manualPausesList = PropertyUtil.FilterOutManualPauses(stepList);
            Assert.AreEqual(1, stepList.Count);
            Assert.IsInstanceOf(typeof (OpenUrlStep), stepList[0]);
            Assert.AreEqual(1, manualPausesList.Count);
            Assert.IsInstanceOf(typeof(OpenUrlStep), manualPausesList[0]);

            stepList.Add(new ManualPauseStep(1, "someOterName", 1000L));
            // After a pause step is added, the input still has both steps while the result holds
            // only the OpenUrlStep.
            manualPausesList = PropertyUtil.FilterOutManualPauses(stepList);
            Assert.AreEqual(2, stepList.Count);
            Assert.IsInstanceOf(typeof(OpenUrlStep), stepList[0]);
            Assert.IsInstanceOf(typeof(ManualPauseStep), stepList[1]);
            Assert.AreEqual(1, manualPausesList.Count);
            Assert.IsInstanceOf(typeof(OpenUrlStep), manualPausesList[0]);
        }
    }
}
