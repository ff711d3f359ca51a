/*
 * Declares an attribute with no data; its constructor only runs the optional InitializeAttribute
 * partial hook.
 */
using System;
namespace System.Runtime.CompilerServices
{
    public sealed partial class SuppressIldasmAttribute : Attribute
    {
		partial void InitializeAttribute(SuppressIldasmAttribute attribute);
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SuppressIldasmAttribute()
		{
			InitializeAttribute(this);
		}
	}
}
