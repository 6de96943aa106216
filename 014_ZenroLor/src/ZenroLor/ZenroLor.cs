using System;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ZenroLor
{	
	/// <summary>
	/// 定义图形类型的枚举变量
	/// byte:枚举变量的类型，既枚举变量取值不能超出byte类型变量的取值范围
	/// </summary>
	public enum ShapeType :byte
	{
		/// <summary>
		/// Zero means no shape; the byte base type keeps every value within 0 to 255, so new
		/// members must stay in that range.
		/// </summary>
		None=0,
		Point=1,
		PolyLine=2,
		Polygon=3,
		Text=4,
		GPSPoint=5,
		//其他部件使用的同义名称
		Dot=Point, POINT=Point, PointZ=Point,
		Polyline=PolyLine, Line=PolyLine, LINE=PolyLine, ARC=PolyLine,
		Area=Polygon, AREA=Polygon, POLYGON=Polygon, Region=Polygon,
		Image=None//影像显示样式不带图形类型
	}
	//定义字段类型枚举变量，整型、双精度型、文本型、目录型和文件型
	public enum FieldType:byte
	{
		/// <summary>
		/// Numbering starts at 1, so a zero FieldType matches no member.
		/// </summary>
		Integer=1,
		Double=2,
		Text=3,
		Menu=4,
		File=5,
		Date=6,
		Time=7,
		BlueTooth=8,
		Code=9,
		Long=10,
		Short=11,
		Float=12
	}
	//设置坐标显示方式
	public enum CoordStyle:byte
	{
		PrimaryCoord=1,//数据场坐标<默认值>
		ScreenCoord=2//屏幕坐标
	}
	//文件编辑功能枚举变量，读和读/写
	public enum XBRFileMode :byte
	{
		Read=1,
		Write=2
	}
	//顶点编辑功能枚举变量,新建、插入、删除和编辑顶点
	public enum VertexOperation:byte
	{
		New=1,
		Insert=2,
		Delect=3,
		Edit=4
	}
    /// <summary>
    /// 坐标文件类型枚举变量
    /// </summary>
	public enum CoordFileType:byte
	{
		/// <summary>
		/// None is 0, ReadOnly 1 and ReadWrite 2 by declaration order, so inserting a member
		/// renumbers the rest.
		/// </summary>
		None,
		ReadOnly,
		ReadWrite,
		//其他部件使用的同义名称：可编辑层；OLDXRW 为影像层，不可编辑
		STmc=ReadWrite, CFT_HZD=ReadWrite, XG=ReadWrite, OLDXRW=ReadOnly
	}
    /// <summary>
    /// 几何图形枚举变量
    /// </summary>
	public enum GeoShape : byte
	{
		None,
		PolyLine,//折线
		Arc,//弧线
		Ellipse,//椭圆
		Rectangle,//矩形
		Polygon//多边形
	}
	/// <summary>
	/// 用于转换二维平面坐标的结构体
	/// </summary>
	public struct CoordConvertParams
	{
		public Double DeltaX;//X方向的偏移量
		public Double DeltaY;//Y方向的偏移量
		public Double FileToCanvasScale;//数据场显示比例
	}
}
