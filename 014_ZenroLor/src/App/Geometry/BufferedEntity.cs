using System;
using ZenroLor;
namespace App.Geometry {
	/// <summary>
	/// One entity held in a layer's edit buffer: its id (Index), area, length, bounds and the
	/// entity object itself.
	/// </summary>
	internal class BufferedEntity {
		public int Index;
		public double Area;
		public double Length;
		public EdgeBox Bounds = default(EdgeBox);
		/// <summary>
		/// The buffered point, line or area.
		/// </summary>
		public object Entity = new object();
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public BufferedEntity() {
		}
	}
}
