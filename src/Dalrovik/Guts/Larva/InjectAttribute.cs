/*
 * Property marker attribute, one per property, inherited by subclasses.
 */
using System;

namespace Dalrovik.Guts.Larva
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple=false, Inherited=true)]
	public class InjectAttribute : Attribute
	{
	}
}
