// Stand-in for Scaleform GFx's Unity integration: SFMovieCreationParams and SFDisplayInfo.
// SFMovieCreationParams only carries the SWF file name from SFCamera.CreateMovieCreationParams to the
// Movie constructor. SFDisplayInfo is a copy of a clip's display state (Value.GetDisplayInfo); it
// remembers which of its properties were assigned, and Value.SetDisplayInfo writes back only those,
// so a copy kept for later (UIWavebarEntity_SF caches one) does not undo a move made in between.
namespace Scaleform
{
	public class SFMovieCreationParams
	{
		public readonly string MovieName;

		internal SFMovieCreationParams(string swfName)
		{
			MovieName = swfName;
		}
	}

	public class SFDisplayInfo
	{
		double x, y, xScale, yScale;
		bool visible;
		internal bool setX, setY, setXScale, setYScale, setVisible;

		internal SFDisplayInfo(double x, double y, double xScale, double yScale, bool visible)
		{
			this.x = x;
			this.y = y;
			this.xScale = xScale;
			this.yScale = yScale;
			this.visible = visible;
		}

		public double X { get { return x; } set { x = value; setX = true; } }
		public double Y { get { return y; } set { y = value; setY = true; } }
		/// <summary>Percent, 100 being the clip's own size.</summary>
		public double XScale { get { return xScale; } set { xScale = value; setXScale = true; } }
		public double YScale { get { return yScale; } set { yScale = value; setYScale = true; } }
		public bool Visible { get { return visible; } set { visible = value; setVisible = true; } }
	}
}
