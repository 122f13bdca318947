/*
 * Joins any number of strings into one, in argument order.
 */
using System;

public static class StringHelper
{
	public static string ComposeStrings(params string[] strings)
	{
		return String.Concat(strings);
	}
}
