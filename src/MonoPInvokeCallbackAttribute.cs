/*
 * Defines an attribute taking a Type argument that it discards.
 */
using System;


public sealed class MonoPInvokeCallbackAttribute : System.Attribute {
	public MonoPInvokeCallbackAttribute (Type type) {}
}
