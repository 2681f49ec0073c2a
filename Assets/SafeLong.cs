using System;
using UnityEngine;

/// <summary>
/// Instead of storing the actual value in memory, I create a duo.
/// This makes the value harder to access. I chose a random range as offset.
/// This can be used to replace long variables in memory.
/// </summary>
[Serializable]
public struct SafeLong {
	[SerializeField]
	private int offset;
	[SerializeField]
	private long value;

	// Constructors

	public SafeLong(long value = 0) {
		// The offset lies in -1000 to 1000, because the upper bound is exclusive for ints, and it
		// changes on every construction.
		offset = UnityEngine.Random.Range(-1000, 1001);
		this.value = value + offset;
	}

	// Attributes

	public long Value {
		// The stored value minus the offset restores the original, for example 500 stored with
		// offset 37 is kept as 537.
		get { return value - offset; }
	}

	// Methods

	public void Dispose() {
		offset = 0;
		value = 0;
	}

	public override string ToString() {
		return Value.ToString();
	}

	// Operators

	public static SafeLong operator+(SafeLong i1, SafeLong i2) {
		// The operators work on decoded values and re-encode the result with a fresh offset.
		return new SafeLong(i1.Value + i2.Value);
	}

	public static SafeLong operator-(SafeLong i1, SafeLong i2) {
		return new SafeLong(i1.Value - i2.Value);
	}

	public static SafeLong operator*(SafeLong i1, SafeLong i2) {
		return new SafeLong(i1.Value * i2.Value);
	}

	public override bool Equals(System.Object obj) {
		// obj must not be null, because GetType is called on it. Boxed long and int are compared
		// by value.
		if (obj.GetType() == typeof(SafeLong)) {
			return this.Value == ((SafeLong)obj).Value;
		} else if (obj.GetType() == typeof(long)) {
			return this.Value == (long)obj;
		} else if (obj.GetType() == typeof(int)) {
			return this.Value == (int)obj;
		}
		return false;
	}
	
	public override int GetHashCode() {
		return Value.GetHashCode();
	}

	public static bool operator ==(SafeLong left, SafeLong right) {
		return (left.Value == right.Value);
	}

	public static bool operator !=(SafeLong left, SafeLong right) {
		return !(left.Value == right.Value);
	}
}
