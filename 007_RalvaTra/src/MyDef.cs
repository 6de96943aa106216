namespace RalvaTra
{
	/// <summary>
	/// 源坐标系统的单位制
	/// </summary>
	public enum DegreeUnit : byte
	{
		/// <summary>
		/// Explicit values start at 1, so a zero byte matches no defined member.
		/// </summary>
		Degree = 1,        //度制
		Radian = 2,        //弧度制
	}

	/// <summary>
	/// 源坐标系的坐标格式
	/// </summary>
	public enum SourceFormat : byte
	{
		BLH = 1,        //（纬度，经度，高度）
		xyh = 2,        //（东西，南北，高度）
	}


	/// <summary>
	/// 记录坐标变换的参数
	/// </summary>
	internal struct S2ScParms
	{
		/// <summary>
		/// Offset and scale are applied together; default struct gives Scale 0, not identity.
		/// </summary>
		public double DeltaX;
		public double DeltaY;
		public double Scale;
	}

	/// <summary>
	/// 影像窗口的当前工具
	/// </summary>
	public enum MyToolType
	{
		None,
		ZoomIn,        //放大
		ZoomOut,       //缩小
		Pan,           //平移
		GetCoord,      //采集控制点
	}
}
