/*
 * Holds a large non-negative amount as two base-1000 groups, bigValue on top and smallValue below
 * it, at a scale of 1000 to the power biggistIndex, so anything under the small group is dropped.
 * Mult, Add and the subtractions change the value in place and carry or borrow between the groups.
 * Each step that moves the index calls SetDegree, so the letter suffix used by ToString stays in
 * step.
 */
using UnityEngine;

public class SimpleHealingPoint {

	public int biggistIndex; // 1000
	public int smallValue;
	public int bigValue = 1; // 0이면 big 없음

	private string degree = string.Empty;

	/// <summary>
	/// Reads back what Save wrote under the same key. With nothing stored, the value is 1 at index
	/// 0.
	/// </summary>
	public SimpleHealingPoint(string key) {
		biggistIndex = PlayerPrefs.GetInt(key, 0);
		bigValue = PlayerPrefs.GetInt(key + "b", 1);
		smallValue = PlayerPrefs.GetInt(key + "s", 0);

		SetDegree();
	}

	public SimpleHealingPoint(int index_, int big_, int small_) {
		biggistIndex = index_;
		bigValue = big_;
		smallValue = small_;

		SetDegree();
	}

	/// <summary>
	/// Builds about 2 to the power multiplier, counting each 2^10 as one index step. For 13:
	/// Mult(1024) gives index 1 with big 1 and small 24, then Mult(8) gives big 8 and small 192,
	/// which is 8192.
	/// </summary>
	public SimpleHealingPoint(int multiplier) {
		int a = multiplier / 10; // 10단위 몇 *  2^4 + 10단위 몇 - 10*몇
		multiplier -= a * 10;
		if (a > 0) {
			biggistIndex += a - 1;
			Mult(1024);
		}
		Mult((int)Mathf.Pow(2, multiplier));
		SetDegree();
	}


	public SimpleHealingPoint Clone() {
		return new SimpleHealingPoint(biggistIndex, bigValue, smallValue);
	}

	/// <summary>
	/// After scaling, whole thousands move from small into big. While big holds 1000 or more, it
	/// shifts up an index and the old small group is dropped. At index 1 with big 500 and small
	/// 600, times 4 gives index 2 with big 2 and small 2.
	/// </summary>
	public void Mult(int amount) {
		bigValue *= amount;
		smallValue *= amount;
		int move_ = smallValue / 1000;
		bigValue += move_;
		int move = bigValue / 1000;
		bigValue -= move * 1000;
		smallValue -= move_ * 1000; // 작을 때 1000 올리는 거 반영
		while (move > 0) { // 거주구 반올림
			++biggistIndex;
			smallValue = bigValue;
			bigValue = move;
			move = bigValue / 1000;
			bigValue -= move * 1000;
		}
		SetDegree();
	}

	/// <summary>
	/// Only two groups are kept. An operand two or more indexes lower is ignored, and one two or
	/// more higher replaces this value. When the gap is one index, the lower value's big group
	/// lines up with the higher value's small group.
	/// </summary>
	public void Add(SimpleHealingPoint other) {
		if (biggistIndex == other.biggistIndex) {
			bigValue += other.bigValue;
			smallValue += other.smallValue;
			CarryCheck();
		} else if (biggistIndex > other.biggistIndex) {
			if (biggistIndex - 1 == other.biggistIndex) {
				smallValue += other.bigValue;
				CarryCheck();
			}
		} else { // biggistIndex < other.biggistIndex
			if (biggistIndex == other.biggistIndex - 1) {
				biggistIndex = other.biggistIndex;
				smallValue = bigValue + other.smallValue;
				bigValue = other.bigValue;
				CarryCheck();
			} else {
				biggistIndex = other.biggistIndex;
				bigValue = other.bigValue;
				smallValue = other.smallValue;
			}
		}
		SetDegree();
	}

	/// <summary>
	/// At index 2 or more, one unit is below the kept precision, so nothing changes. At index 0 the
	/// value stops at 0.
	/// </summary>
	public void MinusOne() {
		if (biggistIndex == 0) {
			--bigValue;
			if (bigValue < 0)
				bigValue = 0;
		} else if (biggistIndex == 1) {
			--smallValue;
			if (smallValue < 0) {
				--bigValue;
				smallValue = 999;
				// From index 1 with big 1 and small 0, this ends at 999 at index 0.
				if (bigValue == 0) {
					bigValue = smallValue;
					smallValue = 0;
					--biggistIndex;
					SetDegree();
				}
			}
		}
	}

	public void MinusPOT(int multiplier) {
		if (multiplier == 0) {
			MinusOne();
		} else {
			var minus = new SimpleHealingPoint(multiplier);
			SubtractWithoutCheck(minus);
		}
	}

	/// <summary>
	/// Nothing changes unless this index is at most one above other's.
	/// </summary>
	public void SubtractWithoutCheck(SimpleHealingPoint other) { // 일단은 정수만 내려오니까. 마이너스는 고려 안 한다.
		bool isOne = true;
		if (biggistIndex < other.biggistIndex + 2) {
			if (biggistIndex == other.biggistIndex) { // 인덱스가 같으면
				smallValue -= other.smallValue; // 스몰에서 일단 빼본다.
				isOne = false;
				if (smallValue < 0) {
					--bigValue;
					smallValue += 1000;
				}
				bigValue -= other.bigValue;
			} else if (biggistIndex - 1 == other.biggistIndex) { // 인덱스 다르면 과한 만큼으로 스몰을 빼본다.
				smallValue -= other.bigValue;
				if (smallValue < 0) { // 윗자리에서 빌려오기
					--bigValue;
					smallValue += 1000;
				}
			}
			// Shifts down so that the top group is not zero.
			if (bigValue == 0 && biggistIndex > 0) { // 0이면 밑에특 끌어내리기
				bigValue = smallValue;
				smallValue = 0;
				--biggistIndex;
				// For a one-unit-smaller subtrahend its smallValue was never taken, so it is
				// borrowed here after shifting down, when it has one.
				if (isOne && other.smallValue > 0) { // 너무 빼서 한 번 더 빌려오기
					--bigValue;
					smallValue = 1000 - other.smallValue;
					if (bigValue == 0) {
						bigValue = smallValue;
						smallValue = 0;
						--biggistIndex;
					}
				}
				SetDegree();
			}
		}
	}

	public bool Equals(SimpleHealingPoint obj) {
		return biggistIndex == obj.biggistIndex && bigValue == obj.bigValue && smallValue == obj.smallValue;
	}

	/// <summary>
	/// Compares the index first, then big, then small, relying on carried groups below 1000.
	/// </summary>
	public bool IsBiggerThan(SimpleHealingPoint target) {
		if (biggistIndex == target.biggistIndex) {
			return bigValue == target.bigValue ? smallValue > target.smallValue : bigValue > target.bigValue;
		} else {
			return biggistIndex > target.biggistIndex;
		}
	}

	public bool IsBiggerOrEqualThan(SimpleHealingPoint target) {
		if (biggistIndex == target.biggistIndex) {
			return bigValue == target.bigValue ? smallValue >= target.smallValue : bigValue > target.bigValue;
		} else {
			return biggistIndex > target.biggistIndex;
		}
	}

	/// <summary>
	/// Index 1 with big 8 and small 192 shows as "8.1A".
	/// </summary>
	public override string ToString() {
		string str = bigValue.ToString();
		if (biggistIndex > 0) {
			str += "." + smallValue / 100;
		}
		str += degree;
		return str;
	}


	void CarryCheck() {
		if (smallValue >= 1000) { // 스몰이 1000 넘어가면 거주구로 반올림
			bigValue += smallValue / 1000;
			smallValue %= 1000;
		}
		while (bigValue >= 1000) { // while을 쓴 것은 스몰값이 999가 넘어갈 가능성은 적으니까
			++biggistIndex;
			smallValue = bigValue % 1000;
			bigValue /= 1000;
		}
	}

	void SetDegree() {
		degree = string.Empty;
		if (biggistIndex != 0) {
			// Index 1..26 map to A..Z, 27 upward to two letters from AA; beyond ZZ the suffix
			// stays ZZ.
			int big = (biggistIndex - 1) / 26;
			int small = (biggistIndex - 1) % 26;
			if (big > 26) {
				big = 26;
				small = 25;
			}
			char bigChar = System.Convert.ToChar(big + 64);
			char smallChar = System.Convert.ToChar(small + 65);
			if (big > 0) {
				degree += bigChar;
			}
			degree += smallChar;
		}
	}

	/// <summary>
	/// Uses the same keys the string constructor reads.
	/// </summary>
	void Save(string key) {
		PlayerPrefs.SetInt(key, biggistIndex);
		PlayerPrefs.SetInt(key + "b", bigValue);
		PlayerPrefs.SetInt(key + "s", smallValue);
		PlayerPrefs.Save();
	}

	public void DebugPrint(string label) {
		Debug.Log(label + "\nB : " + bigValue + "\nS : " + smallValue + "\nI : " + biggistIndex + "\nD : " + degree);
	}
}
