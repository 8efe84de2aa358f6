/*
 * Orders strings so that embedded digit runs compare by numeric value. Each string's split parts
 * are cached in a dictionary until Dispose clears and drops it, after which Compare cannot be
 * used.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class NaturalSortComparer<T> : IDisposable, IComparer<string>
{
	private readonly bool isAscending;

	private Dictionary<string, string[]> table = new Dictionary<string, string[]>();

	public NaturalSortComparer(bool inAscendingOrder = true)
	{
		isAscending = inAscendingOrder;
	}

	/// <summary>
	/// Spaces are removed, and the regex capture group keeps digit runs as parts: "item10b" becomes
	/// item, 10, b. "item9" sorts before "item10" because 9 &lt; 10. When all shared parts match,
	/// the string with fewer parts sorts first.
	/// </summary>
	int IComparer<string>.Compare(string x, string y)
	{
		if (x == y)
		{
			return 0;
		}
		if (!table.TryGetValue(x, out var xParts))
		{
			xParts = Regex.Split(x.Replace(" ", string.Empty), "([0-9]+)");
			table.Add(x, xParts);
		}
		if (!table.TryGetValue(y, out var yParts))
		{
			yParts = Regex.Split(y.Replace(" ", string.Empty), "([0-9]+)");
			table.Add(y, yParts);
		}
		for (int i = 0; i < xParts.Length && i < yParts.Length; i++)
		{
			if (xParts[i] != yParts[i])
			{
				int partOrder = PartCompare(xParts[i], yParts[i]);
				return isAscending ? partOrder : (-partOrder);
			}
		}
		int lengthOrder;
		if (yParts.Length > xParts.Length)
		{
			lengthOrder = -1;
		}
		else if (xParts.Length > yParts.Length)
		{
			lengthOrder = 1;
		}
		else
		{
			lengthOrder = 0;
		}
		return isAscending ? lengthOrder : (-lengthOrder);
	}

	/// <summary>
	/// Parts compare as numbers only when both parse as int, so a digit run too long for int falls
	/// back to string order.
	/// </summary>
	private static int PartCompare(string left, string right)
	{
		if (!int.TryParse(left, out var leftNumber))
		{
			return left.CompareTo(right);
		}
		if (!int.TryParse(right, out var rightNumber))
		{
			return left.CompareTo(right);
		}
		return leftNumber.CompareTo(rightNumber);
	}

	public void Dispose()
	{
		table.Clear();
		table = null;
	}
}
