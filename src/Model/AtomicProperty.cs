/*
 * Holds one typed value under a key as a leaf of a property tree, with a checker that validates
 * the value on demand and an editable flag. It has no children, so ContainedProperties is null and
 * Clone does the same as CloneWithoutChildren. Equality and hashing are built from the key and the
 * value, and Equals also compares the checker's runtime type.
 */
using System.Collections.Generic;
using DorveRix.ZaldaTor.Utils;

namespace DorveRix.ZaldaTor.Model {
    /// <summary>Primitives (kleinste) Property mit einem Wert (maximaler Inhalt jedoch String; Typ ist aber beliebig festlegbar) und einem Checker, welcher den Inhalt des Properties prüft</summary>
    public class AtomicProperty<T> : Property {
        private T _value;
        /// <summary>
        /// Check hands the value straight to this checker, so a checker must be supplied at
        /// construction before Check is called.
        /// </summary>
        private Checker<T> _checker;
        private bool _editable;

        public T Value {
            get { return _value; }
            set { _value = value; }
        }

        public override IList<Property> ContainedProperties {
            get { return null; }
        }

        public bool Editable {
            get { return _editable; }
            set { _editable = value; }
        }

        public AtomicProperty(string key, T initialValue, Checker<T> checker)
            : base(key) {
            _value = initialValue;
            _checker = checker;
            // New properties start editable; CloneWithoutChildren sets the flag again afterwards
            // through an object initializer.
            _editable = true;
        }

        public CheckResult Check() {
            return _checker.Check(_value);
        }

        public override Property CloneWithoutChildren() {
            // The clone gets the same checker instance and the current value.
            return new AtomicProperty<T>(Key, _value, _checker) { Editable = _editable };
        }

        public override object Clone() {
            return CloneWithoutChildren();
        }

        public override int GetHashCode() {
            // The key hash is k and the value hash is v, and the result is k + v * 17; a null key
            // or value contributes 0.
            return (Key == null ? 0 : Key.GetHashCode()) + (Value == null ? 0 : Value.GetHashCode()) * 17;
        }

        public override bool Equals(object obj) {
            if (obj != null && obj is AtomicProperty<T>) {
                AtomicProperty<T> other = (AtomicProperty<T>)obj;
                // Checkers count as equal when both are null or both have the same runtime type,
                // so two differently configured checkers of one class still compare equal.
                return StringUtil.EqualsAllowingNull(Key, other.Key, false)
                    && (Value != null && other.Value != null ? Value.Equals(other.Value) : Value == null && other.Value == null)
                    && (_checker != null && other._checker != null ? _checker.GetType().Equals(other._checker.GetType()) : _checker == null && other._checker == null);
            }
            return false;
        }
    }
}
