/*
 * Wraps an int version number that converts implicitly to and from int. It compares and hashes by
 * that value and prints it as dotted text. Current and CurrentBuild both return the same static
 * value.
 */
using System;
using UnityEngine;

public struct ClientVersion : IEquatable<ClientVersion>, IFormattable
{
	private static int CURRENT_VERSION;

	private int _value;

	static ClientVersion()
	{
		CURRENT_VERSION = 10003;
	}
	private ClientVersion(int value)
	{
		_value = value;
	}

	public static ClientVersion Current
	{
		get { return new ClientVersion(CURRENT_VERSION); }
	}

	public static ClientVersion CurrentBuild
	{
		get { return new ClientVersion(CURRENT_VERSION); }
	}

	public int ToInt()
	{
		return _value;
	}

	public static implicit operator ClientVersion(int value)
	{
		return new ClientVersion(value);
	}

	public static implicit operator int(ClientVersion ver)
	{
		return ver.ToInt();
	}

	public override bool Equals(object obj)
	{
		if (obj is ClientVersion == false)
			return false;
		return Equals((ClientVersion)obj);
	}

	public bool Equals(ClientVersion obj)
	{
		return (_value == obj.ToInt());
	}

	public override int GetHashCode()
	{
		return _value.GetHashCode();
	}

	public override string ToString()
	{
		// Takes three digits: for 12345 the parts are 12345 / 10000 = 1, 2345 / 1000 = 2 and 12345
		// % 10 = 5, giving "1.2.5".
		return string.Format("{0}.{1}.{2}", (_value / 10000), ((_value % 10000) / 1000), (_value % 10));
	}

	public string ToString(string format)
	{
		// Format-string overloads format the raw integer, not the dotted form.
		return _value.ToString(format);
	}

	public string ToString(IFormatProvider provider)
	{
		return _value.ToString(provider);
	}

	public string ToString(string format, IFormatProvider provider)
	{
		return _value.ToString(format, provider);
	}
}
