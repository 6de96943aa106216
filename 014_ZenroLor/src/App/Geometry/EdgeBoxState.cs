using System;
using ZenroLor;
namespace App.Geometry {
	/// <summary>
	/// Per-region working state; SyncRoot is the per-instance lock for updates from several
	/// threads.
	/// </summary>
	internal class EdgeBoxState {
		public int Index;
		public double Width;
		public double Height;
		public EdgeBox Bounds = default(EdgeBox);
		/// <summary>
		/// Private lock object per instance, created once and never replaced.
		/// </summary>
		public object SyncRoot = new object();
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public EdgeBoxState() {
		}
	}
}
