using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Compares strings so runs of digits compare by number. For example, "a9" sorts before "a10".
/// Spaces are ignored.
/// </summary>
public class NaturalSortComparer<T> : IDisposable, IComparer<string>
{
	private readonly bool isAscending;

	/// <summary>
	/// Caches the split parts of each string for reuse. The cache grows with each new string until
	/// Dispose.
	/// </summary>
	private Dictionary<string, string[]> table = new Dictionary<string, string[]>();

	public NaturalSortComparer(bool inAscendingOrder = true)
	{
		isAscending = inAscendingOrder;
	}

	int IComparer<string>.Compare(string x, string y)
	{
		if (x == y)
		{
			return 0;
		}
		if (!table.TryGetValue(x, out var value))
		{
			// Because the pattern has a capture group, the digit runs stay in the result. "a10"
			// splits into "a", "10" and "".
			value = Regex.Split(x.Replace(" ", string.Empty), "([0-9]+)");
			table.Add(x, value);
		}
		if (!table.TryGetValue(y, out var value2))
		{
			value2 = Regex.Split(y.Replace(" ", string.Empty), "([0-9]+)");
			table.Add(y, value2);
		}
		for (int i = 0; i < value.Length && i < value2.Length; i++)
		{
			if (value[i] != value2[i])
			{
				int num = PartCompare(value[i], value2[i]);
				return isAscending ? num : (-num);
			}
		}
		int num2;
		// When all shared parts match, the string with more parts is placed after the other.
		if (value2.Length > value.Length)
		{
			num2 = -1;
		}
		else if (value.Length > value2.Length)
		{
			num2 = 1;
		}
		else
		{
			num2 = 0;
		}
		return isAscending ? num2 : (-num2);
	}

	private static int PartCompare(string left, string right)
	{
		// Parts compare as numbers only when both parse as int, otherwise as plain strings.
		if (!int.TryParse(left, out var result))
		{
			return left.CompareTo(right);
		}
		if (!int.TryParse(right, out var result2))
		{
			return left.CompareTo(right);
		}
		return result.CompareTo(result2);
	}

	public void Dispose()
	{
		table.Clear();
		table = null;
	}
}
