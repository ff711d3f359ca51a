/*
 * A sealed attribute that may appear many times on assemblies, types, members, parameters and
 * delegates, and is not inherited by derived types. It holds three booleans and a string, each a
 * plain get and set over a backing field. The constructor sets all three booleans to true and
 * loads the string from a resource before it runs the optional InitializeMark hook, so a hook sees
 * those defaults and can override them. Named arguments given where the attribute is applied are
 * set after the constructor, so they override both.
 */
using System;

namespace Obfuscation
{
	[
	 AttributeUsageAttribute(
		  AttributeTargets.Assembly |
		  AttributeTargets.Class |
		  AttributeTargets.Struct |
		  AttributeTargets.Enum |
		  AttributeTargets.Method |
		  AttributeTargets.Property |
		  AttributeTargets.Field |
		  AttributeTargets.Event |
		  AttributeTargets.Interface |
		  AttributeTargets.Parameter |
		  AttributeTargets.Delegate,
		  Inherited = false, AllowMultiple = true)]
	public sealed partial class ObfuscationMarkAttribute : Attribute
	{
		partial void InitializeMark(ObfuscationMarkAttribute mark);
		private bool m_applyToMembers;

		private bool m_exclude;

		private string m_feature;

		private bool m_strip;

		public bool ApplyToMembers
		{
			// NoInlining keeps each accessor as a separate call; the JIT does not fold it into
			// callers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return m_applyToMembers;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				m_applyToMembers = value;
			}
		}

		public bool Exclude
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return m_exclude;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				m_exclude = value;
			}
		}

		public string Feature
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return m_feature;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				m_feature = value;
			}
		}

		public bool StripAfterObfuscation
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return m_strip;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				m_strip = value;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ObfuscationMarkAttribute(){
			m_applyToMembers = true;
			m_exclude = true;
			// The default string comes from resource key 4014, so changing it means changing that
			// resource entry.
			m_feature = Resources.StringResources.GetString(4014);
			m_strip = true;
			InitializeMark(this);
		}
	}
}
