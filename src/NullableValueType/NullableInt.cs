/*
 * Applies the same optional-value pattern to int: a serialized flag and value, null by default,
 * set by the constructor or the implicit conversion from int.
 */
using UnityEngine;

namespace NullableValueType {
		[System.Serializable]
		public partial struct NullableInt {
				[SerializeField] private bool hasValue;
				[SerializeField] private int value;
				public NullableInt(int theValue) {
						// Clears every field first so the struct is fully assigned before the flag
						// and value are set.
						this = new NullableInt();
						this.hasValue = true;
						this.value = theValue;
				}

				public bool IsNull() {
						return !this.hasValue;
				}

				/// <summary>
				/// For example, a null instance returns 0 from GetValue(0), while a set instance
				/// returns its stored value whatever the argument.
				/// </summary>
				public int GetValue(int defaultValue = -1) {
						return this.hasValue ? this.value : defaultValue;
				}

				public override string ToString() {
						return this.hasValue ? this.value.ToString() : "Null";
				}

				public override bool Equals(object other) {
						if (other is NullableInt)
								return this.hasValue == ((NullableInt)other).hasValue && this.GetValue().Equals(((NullableInt)other).GetValue());
						return this.hasValue && this.value.Equals(other);
				}

				public override int GetHashCode() {
						return base.GetHashCode();
				}
		}

		#region Operators

		public partial struct NullableInt {
				/// <summary>
				/// A null instance converts to -1, because GetValue is called with its default
				/// fallback.
				/// </summary>
				public static explicit operator int(NullableInt value) {
						return value.GetValue();
				}

				public static implicit operator NullableInt(int value) {
						return new NullableInt(value);
				}

				public static implicit operator string(NullableInt value) {
						return value.ToString();
				}
		}

		#endregion
}
