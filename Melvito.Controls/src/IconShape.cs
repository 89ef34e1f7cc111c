#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace Melvito.Controls
{
	/// <summary>
	/// Draws any of the icon representations available in the IconShape enumeration. 
	/// </summary>
	public class IconShape : Shape
	{
		private IconShapes			_iconShape;
		private int					_lineWidth;
		private Container		    components = null;

		#region Constructors and Destructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public IconShape()
		{
			InitializeComponent();
		}
		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			// 
			// IconShape
			// 
			this.SuspendLayout();
			this.Name = "IconShape";
			this.Size = new System.Drawing.Size(64, 40);
			this.ResumeLayout(false);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Returns the shape path in a given rectangle
		/// </summary>
		/// <param name="rectangle"></param>
		/// <returns></returns>
		protected override System.Drawing.Drawing2D.GraphicsPath GetShapePath(Rectangle rectangle) 
		{
			GraphicsPath path = new GraphicsPath();

			Rectangle tmpRectangle = this.ClientRectangle;

			// A visible border shrinks the drawing area by twice the border width on every side,
			// so the icon never runs under the border. For example, a 64x40 control with a 2 pixel
			// border gives a 56x32 rectangle at (4,4). The rectangle passed in is ignored in
			// favour of ClientRectangle.
			if(BorderStyle != BorderStyles.None && BorderWidth > 0)
				tmpRectangle.Inflate(-BorderWidth*2, -BorderWidth*2);

			// An IconShapes value with no case here leaves the path empty, which gives the control
			// an empty region.
			switch(_iconShape)
			{
				case IconShapes.Close:
					DrawClose(path, tmpRectangle);
					break;
				case IconShapes.Maximize:
					DrawMaximize(path, tmpRectangle);
					break;
				case IconShapes.Restore:
					DrawRestore(path, tmpRectangle);
					break;
				case IconShapes.Up:
					DrawUp(path, tmpRectangle);
					break;
				case IconShapes.Down:
					DrawDown(path, tmpRectangle);
					break;
				case IconShapes.Left:
					DrawLeft(path, tmpRectangle);
					break;
				case IconShapes.Right:
					DrawRight(path, tmpRectangle);
					break;
				case IconShapes.UpAll:
					DrawUpAll(path, tmpRectangle);
					break;
				case IconShapes.DownAll:
					DrawDownAll(path, tmpRectangle);
					break;
				case IconShapes.FastForward:
					DrawFastForward(path, tmpRectangle);
					break;
				case IconShapes.FastRewind:
					DrawFastRewind(path, tmpRectangle);
					break;
			}
			return path;
		}


		protected override void SetShapeRegion()
		{
			 Rectangle _clientRect = ClientRectangle; 

			// The region is built first from the whole shape path, and only rebuilt below when a
			// border is shown.
			Region			tmpScaleRgn;
			using(GraphicsPath iconPath = GetShapePath(this.ClientRectangle))
				tmpScaleRgn = new Region(iconPath);
 
			// Clean up resources if needed 
			if(Region != null) 
				Region.Dispose(); 

			if(BorderStyle != BorderStyles.None	&& BorderWidth > 0) 
			{ 
				tmpScaleRgn.Dispose();
				using(GraphicsPath iconPath = GetShapePath(_clientRect))
					tmpScaleRgn	= new Region(iconPath);

				using(GraphicsPath shapePath = GetShapePath(_clientRect)) 
				{
					using(Pen borderPen = new Pen(LineBrush, BorderWidth)) 
						shapePath.Widen(borderPen); 

					// Excluding the widened outline and then adding it back leaves the shape plus
					// the full border stroke, so the border pixels inside and outside the outline
					// all belong to the region.
					tmpScaleRgn.Exclude(shapePath); 

					tmpScaleRgn.Union(shapePath); 
				}
			} 
			// Assigning Region clips both drawing and mouse hit-testing to the icon outline.
			Region = tmpScaleRgn; 
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Icon used when drawing the IconShape, representing the icon type to draw.
		/// </summary>
		public IconShapes Icon
		{
			get 
			{
				return _iconShape;
			}
			set 
			{
				// Assigning the current icon again returns early, with no region rebuild or
				// repaint.
				if(_iconShape != value)
				{
					_iconShape = value;
					SetRegion();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The width of line used to draw the icon.
		/// </summary>
		public int LineWidth
		{
			get 
			{
				return _lineWidth;
			}
			set
			{
				// The value is not range-checked here; GetRelativeLineWidth uses it only when it
				// is at least one eighth of the smaller client dimension.
				if(_lineWidth != value)
				{
					_lineWidth = value;
					SetRegion();
					Invalidate();
				}
			}
		}

		public void SetClientRectangle(System.Drawing.Size size, System.Drawing.Point location)
		{
			// Size and location are compared together so that a call with unchanged values does no
			// region or repaint work.
			if(!this.Size.Equals(size) || !this.Location.Equals(location))
			{
				this.Size = size;
				this.Location = location;
				// The base SetRegion is called here; the Icon and LineWidth setters call SetRegion
				// as well.
				base.SetRegion();

				Invalidate();
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Gets the line width relative to the size of the control.
		/// </summary>
		/// <returns>A Integer that is relative the the size of the IconShape</returns>
		private int GetRelativeLineWidth() 
		{
			// The stroke scales with the smaller client side: one eighth of it, or LineWidth if
			// that is larger, then halved because each point is offset by this amount on both
			// sides of the stroke centre. For example, a 64x40 control gives 40/8 = 5 and 5/2 = 2
			// with integer division, unless LineWidth is 5 or more.
			int maxWidth = System.Math.Min(ClientRectangle.Width,ClientRectangle.Height);
			maxWidth /= 8;
			if(_lineWidth >= maxWidth)maxWidth = _lineWidth;
			return maxWidth / 2;
		}

		/// <summary>
		/// Draws a set of points as a line on a the provided GraphicsPath
		/// </summary>
		/// <param name="Points"></param>
		/// <param name="path"></param>
		private void DrawPointLines(System.Drawing.Point[] Points, System.Drawing.Drawing2D.GraphicsPath path)
		{
			// GetUpperBound(0) is the last index, not the count, so the loop joins each point to
			// the next and stops at the last point. An array with fewer than two points adds no
			// lines, only an empty figure.
			int numPoints = Points.GetUpperBound(0);
			path.StartFigure();
			for(int i=0;i<numPoints;i++)
			{
				path.AddLine(Points[i], Points[i+1]);
			}
			// CloseFigure joins the last point back to the first, so callers need not repeat the
			// first point, though DrawClose does.
			path.CloseFigure();
		}

		/// <summary>
		/// Draws a close icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rect">The Rectangle that defines the bounds of the icon.</param>
		private void DrawClose(GraphicsPath path, Rectangle rect)
		{
			int lineWidth = GetRelativeLineWidth();
			// The cross is centred on the whole control and reaches to the client edges, so unlike
			// the other icons it ignores the border-reduced rectangle.
			Point centerPoint = new Point((int)this.Width/2, (int)this.Height/2);
			// These twelve points trace the outline of an X whose arms are lineWidth thick, going
			// clockwise from the top-left arm around the four notches at the centre.
			Point[] Points = new Point[]{
											new Point(0, lineWidth),
											new Point(lineWidth, 0),
											new Point(centerPoint.X, centerPoint.Y - lineWidth),
											new Point(ClientRectangle.Width-lineWidth, 0),
											new Point(ClientRectangle.Width, lineWidth),
											new Point(centerPoint.X + lineWidth, centerPoint.Y),
											new Point(ClientRectangle.Width, ClientRectangle.Height-lineWidth),
											new Point(ClientRectangle.Width-lineWidth, ClientRectangle.Height),
											new Point(centerPoint.X, centerPoint.Y+lineWidth),
											new Point(lineWidth,ClientRectangle.Height),
											new Point(0,ClientRectangle.Height-lineWidth),
											new Point(centerPoint.X-lineWidth, centerPoint.Y),
											new Point(0, lineWidth)
										 };
			DrawPointLines(Points, path);
		}

		/// <summary>
		/// Draws a maximize icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawMaximize(GraphicsPath path, Rectangle rectangle)
		{
			path.StartFigure();
			path.AddRectangle(rectangle);
			Rectangle inner = new Rectangle(rectangle.Location, rectangle.Size);
			int lineWidth = GetRelativeLineWidth();
			// The inner rectangle is inset by lineWidth at the sides and 2*lineWidth at top and
			// bottom, then made lineWidth taller again. This leaves a thicker title-bar band at
			// the top than at the bottom. The default alternate fill mode makes the space between
			// the two rectangles the solid part.
			inner.Inflate(new Size(-lineWidth, -lineWidth*2));
			inner.Height += lineWidth;
			path.AddRectangle(inner);
			path.CloseAllFigures();

		}

		/// <summary>
		/// Draws a restore icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawRestore(GraphicsPath path, Rectangle rectangle)
		{
			// The back window spans from 30% to 100% of the rectangle, and the front window covers
			// the lower-left 70%. Coordinates are truncated to whole pixels.
			float largeScale = .7F;
			float smallScale = .3F;
			Point[] mainRect = new Point[]{
											  new Point(rectangle.X + (int)(rectangle.Width*smallScale),rectangle.Y),
											  new Point(rectangle.X + rectangle.Width, rectangle.Y),
											  new Point(rectangle.X + rectangle.Width, rectangle.Y + (int)(rectangle.Height*largeScale)),
											  new Point(rectangle.X + (int)(rectangle.Width*largeScale), rectangle.Y + (int)(rectangle.Height*largeScale)),
											  new Point(rectangle.X + (int)(rectangle.Width*largeScale), rectangle.Y + rectangle.Height),
											  new Point(rectangle.X, rectangle.Y + rectangle.Height),
											  new Point(rectangle.X, rectangle.Y + (int)(rectangle.Height*smallScale)),
											  new Point(rectangle.X + (int)(rectangle.Width*smallScale),rectangle.Y + (int)(rectangle.Height*smallScale)),
											  new Point(rectangle.X + (int)(rectangle.Width*smallScale),rectangle.Y),
										  };
			DrawPointLines(mainRect, path);
			//Draw Small Inner Rectangle
			Rectangle inner = new Rectangle(rectangle.X, rectangle.Y + (int)(rectangle.Height*smallScale), (int)(rectangle.Width*largeScale), (int)(rectangle.Height*largeScale));
			int lineWidth = GetRelativeLineWidth();
			inner.Inflate(new Size(-lineWidth, -lineWidth*2));
			inner.Height += lineWidth;
			path.AddRectangle(inner);
		}
		/// <summary>
		/// Draws an up icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawUp(GraphicsPath path, Rectangle rectangle)
		{
			// Each single arrow is one triangle filling the rectangle, with its tip at the integer
			// midpoint of the side it points to.
			Point[] Points = new Point[]{
											new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y),
											new Point(rectangle.X+rectangle.Width,rectangle.Y+rectangle.Height),
											new Point(rectangle.X,rectangle.Y+rectangle.Height),
										};
			DrawPointLines(Points, path);
		}

		/// <summary>
		/// Draws a down icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawDown(GraphicsPath path, Rectangle rectangle)
		{
			Point[] Points = new Point[]{
											new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y+rectangle.Height),
											new Point(rectangle.X,rectangle.Y),
											new Point(rectangle.X+rectangle.Width,rectangle.Y),
										};
			DrawPointLines(Points, path);
		}

		/// <summary>
		/// Draws a left icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawLeft(GraphicsPath path, Rectangle rectangle)
		{
			Point[] Points = new Point[]{
											new Point(rectangle.X,rectangle.Y+(int)(rectangle.Height/2)),
											new Point(rectangle.X+rectangle.Width,rectangle.Y),
											new Point(rectangle.X+rectangle.Width,rectangle.Y+rectangle.Height),
										};
			DrawPointLines(Points, path);
		}

		/// <summary>
		/// Draws a right icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawRight(GraphicsPath path, Rectangle rectangle)
		{
			Point[] Points = new Point[]{
											new Point(rectangle.X+rectangle.Width,rectangle.Y+(int)(rectangle.Height/2)),
											new Point(rectangle.X,rectangle.Y+rectangle.Height),
											new Point(rectangle.X,rectangle.Y),
										};
			DrawPointLines(Points, path);
		}
		/// <summary>
		/// Draws a double up arrow icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawUpAll(GraphicsPath path, Rectangle rectangle)
		{
			// The double arrows stack two triangles, each half the rectangle's height (or width),
			// with the second triangle's tip on the first one's base.
			Point[] Points = new Point[]{
											new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y),
											new Point(rectangle.X+rectangle.Width,rectangle.Y+(int)(rectangle.Height/2)),
											new Point(rectangle.X,rectangle.Y+(int)(rectangle.Height/2)),
										};
			DrawPointLines(Points, path);
			Points = new Point[]{
									new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y+(int)(rectangle.Height/2)),
									new Point(rectangle.X+rectangle.Width,rectangle.Y+rectangle.Height),
									new Point(rectangle.X,rectangle.Y+rectangle.Height),
			};
			DrawPointLines(Points, path);
		}

		/// <summary>
		/// Draws a double down arrow icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawDownAll(GraphicsPath path, Rectangle rectangle)
		{
			Point[] Points = new Point[]{
											new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y+rectangle.Height),
											new Point(rectangle.X+rectangle.Width,rectangle.Y+(int)(rectangle.Height/2)),
											new Point(rectangle.X,rectangle.Y+(int)(rectangle.Height/2)),
										};
			DrawPointLines(Points, path);
			Points = new Point[]{
									new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y+(int)(rectangle.Height/2)),
									new Point(rectangle.X,rectangle.Y),
									new Point(rectangle.X+rectangle.Width,rectangle.Y),
			};
			DrawPointLines(Points, path);

		}

		/// <summary>
		/// Draws the fast forward icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawFastForward(GraphicsPath path, Rectangle rectangle)
		{
			// The fast-forward and rewind arrows are two triangles side by side, each half the
			// rectangle wide. The first triangle's base and the second triangle's tip both lie on
			// the vertical centre line.
			Point[] Points = new Point[]{
											new Point(rectangle.X+rectangle.Width,rectangle.Y+(int)(rectangle.Height/2)),
											new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y+rectangle.Height),
											new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y),
										};
			DrawPointLines(Points, path);
			Points = new Point[]{
									new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y+(int)(rectangle.Height/2)),
									new Point(rectangle.X,rectangle.Y+rectangle.Height),
									new Point(rectangle.X,rectangle.Y),
			};
			DrawPointLines(Points, path);
		}

		/// <summary>
		/// Draws the fast rewind icon on the provided GraphicsPath using a relative line width and the provided Rectangle
		/// </summary>
		/// <param name="path">The GraphicsPath to use to draw the icon.</param>
		/// <param name="rectangle">The Rectangle that defines the bounds of the icon.</param>
		private void DrawFastRewind(GraphicsPath path, Rectangle rectangle)
		{
			Point[] Points = new Point[]{
											new Point(rectangle.X,rectangle.Y+(int)(rectangle.Height/2)),
											new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y+rectangle.Height),
											new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y),
										};
			DrawPointLines(Points, path);
			Points = new Point[]{
									new Point(rectangle.X+(int)(rectangle.Width/2),rectangle.Y+(int)(rectangle.Height/2)),
									new Point(rectangle.X+rectangle.Width,rectangle.Y+rectangle.Height),
									new Point(rectangle.X+rectangle.Width,rectangle.Y),
			};
			DrawPointLines(Points, path);
		}
		#endregion
	}
}
