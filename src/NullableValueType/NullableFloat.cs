/*
 * Holds a float and a flag saying whether it is set, both as private serialized fields so Unity
 * can store an optional number. A default instance counts as null. The constructor and the
 * implicit conversion from float set the flag, and reads go through GetValue's fallback.
 */
using UnityEngine;

namespace NullableValueType {
		[System.Serializable]
		public partial struct NullableFloat {
				[SerializeField] private bool hasValue;
				[SerializeField] private float value;
				public NullableFloat(float theValue) {
						this = new NullableFloat();
						this.hasValue = true;
						this.value = theValue;
				}

				public bool IsNull() {
						return !this.hasValue;
				}

				public float GetValue(float defaultValue = -1) {
						return this.hasValue ? this.value : defaultValue;
				}

				public override string ToString() {
						return this.hasValue ? this.value.ToString() : "Null";
				}

				public override bool Equals(object other) {
						// Two null instances compare equal because both GetValue calls return -1.
						// Any other argument matches only a float equal to the stored value.
						if (other is NullableFloat)
								return this.hasValue == ((NullableFloat)other).hasValue && this.GetValue().Equals(((NullableFloat)other).GetValue());
						return this.hasValue && this.value.Equals(other);
				}

				public override int GetHashCode() {
						return base.GetHashCode();
				}
		}

		#region Operators

		public partial struct NullableFloat {
				public static explicit operator float(NullableFloat value) {
						return value.GetValue();
				}

				public static implicit operator NullableFloat(float value) {
						return new NullableFloat(value);
				}

				public static implicit operator string(NullableFloat value) {
						return value.ToString();
				}
		}

		#endregion
}
