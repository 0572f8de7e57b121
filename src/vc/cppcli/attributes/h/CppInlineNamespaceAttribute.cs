/*
 * Defines an internal attribute for assemblies, repeatable, whose constructor takes one string.
 */
using System;

namespace vc.cppcli.attributes.h
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	class CppInlineNamespaceAttribute : System.Attribute
	{
		public CppInlineNamespaceAttribute(string ns)
		{
		}
	}
}
