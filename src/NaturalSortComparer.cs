/*
 * Orders strings so that embedded numbers compare by value, putting "item9" before "item10", after
 * stripping spaces; a null compared with a non-null string throws from Replace.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class NaturalSortComparer : IComparer<string>
{
	public int Compare(string x, string y)
    {
        if (x == y)
        {
            return 0;
        }

        x = x.Replace(" ", string.Empty);
        y = y.Replace(" ", string.Empty);

        // The capturing group keeps digit runs in the result, so "a10" splits to "a", "10", "" and
        // numbers sit at odd indexes in both arrays.
        string[] xs = Regex.Split(x, "([0-9]+)");
        string[] ys = Regex.Split(y, "([0-9]+)");

        for (int i = 0; i < xs.Length && i < ys.Length; i++)
        {
			string xi = xs[i];
			string yi = ys[i];

            if (xi != yi)
            {
                int xn, yn;
                if (int.TryParse(xi, out xn) && int.TryParse(yi, out yn))
                {
                    // Equal numbers written apart, such as "01" and "1", leave it to the later parts.
                    if (xn != yn)
                        return xn.CompareTo(yn);
                }
                else
                {
                    return xi.CompareTo(yi);
                }
            }
        }

        return xs.Length - ys.Length;
    }
}
