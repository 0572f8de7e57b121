/*
 * Declares a matching repeatable internal assembly attribute in a separate namespace, taking one
 * string.
 */
using System;

namespace vc.cppcli.attributes.i
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	class CppInlineNamespaceAttribute : System.Attribute
	{
		public CppInlineNamespaceAttribute(string ns) 
		{
		}
	}
}
