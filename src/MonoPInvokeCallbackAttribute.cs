/*
 * Empty attribute that takes a Type and stores nothing; Mono finds native callbacks by this
 * attribute name.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}
