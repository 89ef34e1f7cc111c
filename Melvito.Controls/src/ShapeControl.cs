using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Melvito.Controls
{
	/// <summary>
	/// Control that draws itself as a primitive shape with border and fill styles.
	/// </summary>
	public class Shape : UserControl
	{
		#region Declarations
		// class declaration area
		private bool _initializing = true;

		private Container components = null;

		private int _borderWidth = 0;
		private BorderStyles _borderStyle = BorderStyles.None;
		private FillStyles _fillStyle = FillStyles.Flat;

		private Color _borderDark = Color.Black;
		private Color _borderLight = Color.White;
		private Color _backColorLight = Color.White;

		private SmoothingMode _smoothMode = System.Drawing.Drawing2D.SmoothingMode.Default;

		private Brush _lineBrush = new SolidBrush(SystemColors.ControlText);
		private Brush _fillBrush = new SolidBrush(SystemColors.Control);

		private Brush _borderBrushDark = new SolidBrush(Color.Black);
		private Brush _borderBrushLight = new SolidBrush(Color.White);

		protected Region FillRegion = null;
		protected Region ShadowRegionUp = null;
		protected Region ShadowRegionDown = null;

		private PrimitiveShapes _shape = PrimitiveShapes.Rectangle;

		public enum BorderStyles
		{
			None,
			Solid,
			Engraved,
			Embossed,
			Forged,
			Stamped
		}

		public enum FillStyles
		{
			Flat,
			Raised,
			Sunken
		}

		public enum PrimitiveShapes
		{
			Ellipse,
			Rectangle
		}
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public Shape()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Dispose description
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Dispose of object if being disposed
			if (disposing)
			{
				// cleanup any objects associated with this object

				// dispose of inner components
				if (components != null)
				{
					components.Dispose();
				}
			}

			if (_lineBrush != null) _lineBrush.Dispose();
			if (_fillBrush != null) _fillBrush.Dispose();

			if (_borderBrushDark != null) _borderBrushDark.Dispose();
			if (_borderBrushLight != null) _borderBrushLight.Dispose();

			if (FillRegion != null) FillRegion.Dispose();
			if (ShadowRegionUp != null) ShadowRegionUp.Dispose();
			if (ShadowRegionDown != null) ShadowRegionDown.Dispose();

			// now do base classes cleanup
			base.Dispose(disposing);
		}

		#region Public Events

		#region Overridding Control Notification Events
		private void Shape_Load(object sender, System.EventArgs e)
		{
			// turn off initializing flag
			_initializing = false;

			// call on initialization of critical settings
			SetRegion();

			// force redraw of control
			Invalidate();
		}

		#endregion
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// InitializeComponent
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{ 
			this.SuspendLayout();
			this.Name = "Shape";
			this.Size = new System.Drawing.Size(64, 64);

			this.Load += new System.EventHandler(Shape_Load);
			this.Resize += new EventHandler(Shape_Resize);
			this.ForeColorChanged += new EventHandler(Shape_ForeColorChanged);
			this.BackColorChanged += new EventHandler(Shape_BackColorChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Shape_Paint);
			this.ResumeLayout(false);		
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// LineBrush member declaration, gets and sets the Brush object used to draw the
		/// shape's border
		/// </summary>
		protected virtual System.Drawing.Brush LineBrush
		{
			get
			{
				return _lineBrush;
			}
			set
			{
				if ((value != null) && (!value.Equals(_lineBrush)))
				{
					// replace the Brush object
					_lineBrush = value;

					// cause a redraw
					Invalidate();
				}
			}
		}

		/// <summary>
		/// FillBrush member declaration, gets and sets the Brush object used to draw the
		/// shape's canvas region
		/// </summary>
		protected virtual Brush FillBrush
		{
			get
			{
				return _fillBrush;
			}
			set
			{
				if ((!value.Equals(_fillBrush)))
				{
					// replace the Brush object
					_fillBrush = value;

					// cause a redraw
					Invalidate();
				}
			}
		}

		/// <summary>
		/// GetShapePath member declaration, returns the GraphicsPath for the shape to be
		/// drawn
		/// </summary>
		/// <param name="rectangle">Rectangle bounds of Path</param>
		/// <returns>GraphicsPath for shape</returns>
		protected virtual GraphicsPath GetShapePath(Rectangle rectangle)
		{
			// create simple path
			GraphicsPath Path = new GraphicsPath();

			// create the shape origin path
			switch (_shape)
			{
				case PrimitiveShapes.Ellipse:
					Path.AddEllipse(rectangle);
					break;
				case PrimitiveShapes.Rectangle:
					Path.AddRectangle(rectangle);
					break;
			}

			// return the Path created
			return Path;
		}

		/// <summary>
		/// SetRegion
		/// Controls are only rectangle objects, therefore to effectively create a usable
		/// shape we will create a Region object that represents any shape we choose. This
		/// method is called in OnLoad() event
		/// </summary>
		protected virtual void SetRegion()
		{
			// reset all regions...
			if (!_initializing)
			{
				SetShapeRegion();
				SetFillRegion();
				SetShadowRegion();
				ResetBrushes();
			}
		}

		/// <summary>
		/// SetShapeRegion
		/// Creates the initial region based on the properties set and the area
		/// within the bounds of the control
		/// </summary>
		protected virtual void SetShapeRegion()
		{
			if (!_initializing)
			{
				// define client rect
				Rectangle clientRect = this.ClientRectangle;

				// create graphics path to set region
				using (GraphicsPath Path = GetShapePath(clientRect))
				{
					// free any existing graphics path
					if (this.Region != null) this.Region.Dispose();

					// create new region based on path
					this.Region = new Region(Path);
				}
			}
		}

		/// <summary>
		/// SetFillRegion
		/// Creates the fill region based on the properties set in the borderwidth and style
		/// area in which to paint, takes shape and shrinks by 2*borderwidth for areas affected
		/// by borders
		/// </summary>
		protected virtual void SetFillRegion()
		{
			if (!_initializing)
			{
				// define client region
				Rectangle FillRect = this.ClientRectangle;

				// shrink the client region to a smaller container
				if (this.BorderStyle != BorderStyles.None)
					FillRect.Inflate(-(this.BorderWidth * 2), -(this.BorderWidth * 2));

				// create path based on shrunken area
				using (GraphicsPath Path = GetShapePath(FillRect))
				{
					// free any existing graphics path
					if (this.FillRegion != null) this.FillRegion.Dispose();

					FillRegion = new Region(Path);
				}
			}
		}

		protected virtual void SetShadowRegion()
		{
			if (!_initializing)
			{
				Rectangle ShadowRect = this.ClientRectangle;

				if ((this.BorderStyle != BorderStyles.None) && (this.BorderWidth > 0))
				{
					// shrink the client rect for the border edges
					ShadowRect.Inflate(-(this.BorderWidth * 2), -(this.BorderWidth * 2));

					if ((this.BorderStyle == BorderStyles.Embossed) ||
						(this.BorderStyle == BorderStyles.Engraved))
					{
						// offset the shadow to emulate 3d shadowed effect
						ShadowRect.Offset(-this.BorderWidth, -this.BorderWidth);

						// create path based on inital shrunken area
						using (GraphicsPath ShadowPath = GetShapePath(ShadowRect))
						{
							// free any existing graphics path
							if ( ShadowRegionUp != null ) 
								ShadowRegionUp.Dispose();

							ShadowRegionUp = new Region(ShadowPath);
						}

						// offset the down region to clip
						ShadowRect.Offset(this.BorderWidth * 2, this.BorderWidth * 2);

						// create path based on local area
						using (GraphicsPath ShadowPath = GetShapePath(ShadowRect))
						{
							// free any existing graphics path
							if ( ShadowRegionDown != null ) 
								ShadowRegionDown.Dispose();

							ShadowRegionDown = new Region(ShadowPath);
						}
					}
				}
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// ShapeSmoothingMode member declaration, gets and sets the SmoothingMode property
		/// of the shape being drawn
		/// </summary>
		public SmoothingMode ShapeSmoothingMode
		{
			get
			{
				return _smoothMode;
			}
			set
			{
				if (_smoothMode != value)
				{
					_smoothMode = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// PrimitiveShape member declaration, gets and sets the type of primitive shape
		/// that the object will take, can be Rectangle, Ellipse, etc.
		/// </summary>
		public PrimitiveShapes PrimitiveShape
		{
			get
			{
				return _shape;
			}
			set
			{
				if (_shape != value)
				{
					// saved property value
					_shape = value;

					// reset the Region based on property setting
					SetRegion();

					// redraw as needed
					Invalidate();
				}
			}
		}

		/// <summary>
		/// FillStyle member declaration, gets and sets the fill style of the object, can be
		/// either flat, raised or sunken
		/// </summary>
		public FillStyles FillStyle
		{
			get
			{
				return _fillStyle;
			}
			set
			{
				if (_fillStyle != value)
				{
					// save fill style
					_fillStyle = value;

					// prepare new brushes
					ResetBrushes();

					// cause a redraw
					Invalidate();
				}
			}
		}
		/// <summary>
		/// BorderStyle member declaration, gets and sets the border style of the object,
		/// can be none, solid, engraved, embossed, forged or stamped.  This style is the LineBrush of the object
		/// </summary>
		public BorderStyles BorderStyle
		{
			get
			{
				return _borderStyle;
			}
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;
					SetRegion();
					ResetBrushes();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// BorderWidth member declaration gets and sets the width of border to draw around the
		/// object, if we set the border width we can create seemless shapes minus colored border
		/// since the color will be the interior color
		/// </summary>
		public virtual int BorderWidth
		{
			get
			{
				return _borderWidth;
			}
			set
			{
				if (_borderWidth != value)
				{
					_borderWidth = value;
					SetRegion();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// BorderColor member declaration, gets and sets the color of the border to be drawn when
		/// BorderWidth > 0
		/// </summary>
		public Color BorderColorDark
		{
			get
			{
				return _borderDark;
			}
			set
			{
				if (!_borderDark.Equals(value))
				{
					_borderDark = value;
					ResetBrushes();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// BorderColorLight member declaration, gets and sets the color of the border to be drawn when
		/// BorderWidth > 0
		/// </summary>
		public Color BorderColorLight
		{
			get
			{
				return _borderLight;
			}
			set
			{
				if (!_borderLight.Equals(value))
				{
					_borderLight = value;
					ResetBrushes();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// BackColorLight member declaration, gets and sets the alternate backcolor of the shape
		/// this is the brush used when a shape has a shading.
		/// </summary>
		public Color BackColorLight
		{
			get
			{
				return _backColorLight;
			}
			set
			{
				if (!_backColorLight.Equals(value))
				{
					_backColorLight = value;
					ResetBrushes();
					Invalidate();
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Shape_Paint description
		/// Handles the Paint event of the control, this paints the model
		/// </summary>
		/// <param name="sender">object</param>
		/// <param name="e">PaintEvent</param>
		protected virtual void Shape_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// create normal graphics path object for painting
			if (this.Region != null)
			{
				if (FillRegion != null)
				{
					try 
					{
						// set the smoothing mode
						e.Graphics.SmoothingMode = _smoothMode;

						// paint each region
						e.Graphics.FillRegion(LineBrush, this.Region);

						if ((ShadowRegionUp != null) && (ShadowRegionDown != null))
						{
							switch(this.BorderStyle)
							{
								case BorderStyles.Embossed:
									e.Graphics.FillRegion(_borderBrushLight, ShadowRegionUp);
									e.Graphics.FillRegion(_borderBrushDark, ShadowRegionDown);
									break;
								case BorderStyles.Engraved:
									e.Graphics.FillRegion(_borderBrushDark, ShadowRegionUp);
									e.Graphics.FillRegion(_borderBrushLight, ShadowRegionDown);
									break;
							}
						}

						e.Graphics.FillRegion(FillBrush, FillRegion);
					}
					catch (Exception p)
					{
						// display error msg
						System.Windows.Forms.MessageBox.Show("Exception in shape (" + this.GetType().Name + " paint: " + p.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Shape_Resize description
		/// Event handler to reset the shape's regions when the control is resized
		/// </summary>
		/// <param name="sender">object, sender of the event</param>
		/// <param name="e">EventArgs</param>
		private void Shape_Resize(object sender, EventArgs e)
		{
			// reset the region
			SetRegion();

			// cause us to redraw
			Invalidate();
		}

		/// <summary>
		/// Shape_ForeColorChanged description
		/// Event handler for when the ForeColor changes, this cascades down to LineBrush changed...
		/// </summary>
		/// <param name="sender">object Sender</param>
		/// <param name="e">EventArgs</param>
		private void Shape_ForeColorChanged(object sender, EventArgs e)
		{
			ResetBrushes();
			Invalidate();
		}

		/// <summary>
		/// Shape_BackColorChanged description
		/// Event handler for when the background color of the control changes, this cascades
		/// down to fillbrush changed...
		/// </summary>
		/// <param name="sender">object Sender</param>
		/// <param name="e">EventArgs</param>
		private void Shape_BackColorChanged(object sender, EventArgs e)
		{
			ResetBrushes();
			Invalidate();
		}

		/// <summary>
		/// AverageColor member declaration, returns the average of two colors
		/// </summary>
		/// <param name="Color1">Color one</param>
		/// <param name="Color2">Color two</param>
		/// <returns>Average color between two colors</returns>
		private Color AverageColor(Color Color1, Color Color2)
		{
			// calculate a new color value averages
			int R = (Color1.R + Color2.R)/2;
			int G = (Color1.G + Color2.G)/2;
			int B = (Color1.B + Color2.B)/2;
			return Color.FromArgb(R, G, B);
		}

		/// <summary>
		/// ResetBrushes member declaration, creates the initial line and fill brushes based on the
		/// current border and fill styles
		/// </summary>
		private void ResetBrushes()
		{
			if (!_initializing)
			{
				try 
				{
					// reset line brush...
					ResetLineBrush();

					// reset fill brush...
					ResetFillBrush();
				}
				catch (Exception p) 
				{
					// display error msg
					System.Windows.Forms.MessageBox.Show("Error in ShapePaint: " + p.ToString());
				}
			}
		}

		/// <summary>
		/// ResetLineBrush member declaration, resets our current line brush
		/// </summary>
		private void ResetLineBrush()
		{
			// run only once the control is initialized...
			if (!_initializing)
			{
				// destory the currently associated brush
				if (_lineBrush != null) _lineBrush.Dispose();

				// determine what to do based on border style
				switch(_borderStyle)
				{
					case BorderStyles.None:
						// no border (same color as canvas)
						LineBrush = new SolidBrush(this.BackColor);
						break;
					case BorderStyles.Solid:
						// solid border (uses forecolor)
						LineBrush = new SolidBrush(this.ForeColor);
						break;
					case BorderStyles.Forged:
						// light border upper left, dark lower right
						LineBrush = GetShadowingBrush(this.ClientRectangle, _borderLight, _borderDark);
						break;
					case BorderStyles.Stamped:
						// dark border upper left, light lower right
						LineBrush = GetShadowingBrush(this.ClientRectangle, _borderDark, _borderLight);
						break;
					case BorderStyles.Engraved:
					case BorderStyles.Embossed:
						// free sub brushes
						if (_borderBrushDark != null) _borderBrushDark.Dispose();
						if (_borderBrushLight != null) _borderBrushLight.Dispose();

						// create brushes based on border colors...
						_lineBrush = new SolidBrush(AverageColor(_borderDark, _borderLight));
						_borderBrushDark = new SolidBrush(_borderDark);
						_borderBrushLight = new SolidBrush(_borderLight);
						break;
				}
			}
		}

		/// <summary>
		/// ResetFillBrush member declaration, resets our current fill brush
		/// </summary>
		private void ResetFillBrush()
		{
			// run only once the control is initialized...
			if (!_initializing)
			{
				// destory the currently associated brush
				if (_fillBrush != null) _fillBrush.Dispose();

				// save shrunken rectangle...
				Rectangle shrunkenRect = this.ClientRectangle;

				// shrink the client rect for the border edges
				if (this.BorderStyle != BorderStyles.None)
				{
					shrunkenRect.Inflate(-(BorderWidth), -(BorderWidth));
				}

				// determine what to do based on fill style
				switch(_fillStyle)
				{
					case FillStyles.Flat:
						// solid brush...
						_fillBrush = new SolidBrush(this.BackColor);
						break;
					case FillStyles.Raised:
						// raised gradient
						_fillBrush = GetShadowingBrush(shrunkenRect, _backColorLight, this.BackColor);
						break;
					case FillStyles.Sunken:
						// sunken gradient
						_fillBrush = GetShadowingBrush(shrunkenRect, this.BackColor, _backColorLight);
						break;
				}

				// an empty area has no gradient, so it is filled flat
				if (_fillBrush == null) _fillBrush = new SolidBrush(this.BackColor);
			}
		}

		/// <summary>
		/// GetShadowingBrush member declaration, returns a pathgradientbrush
		/// that can be used to shadow a shape
		/// </summary>
		/// <param name="rect">Rectangle to shadow</param>
		/// <param name="light">Color one</param>
		/// <param name="dark">Color two</param>
		/// <returns>Brush that has been adapted for shadowing</returns>
		private PathGradientBrush GetShadowingBrush(Rectangle rect, Color light, Color dark)
		{
			// create bleeding rectangle around shape
			PointF[] BleedRect = new PointF[4];
			BleedRect[0] = (PointF)rect.Location;
			BleedRect[1] = new PointF(rect.Left + rect.Width, rect.Top);
			BleedRect[2] = new PointF(rect.Left + rect.Width, rect.Top + rect.Height);
			BleedRect[3] = new PointF(rect.Left, rect.Top + rect.Height);

			// calculate average color value
			Color Avg = AverageColor(light, dark);

			// create surrounding color array
			Color[] SurroundArray = new Color[4];
			SurroundArray[0] = light; SurroundArray[1] = Avg;
			SurroundArray[2] = dark; SurroundArray[3] = Avg;

			// can't create something out of nothing
			if ((rect.IsEmpty) || (rect.Width <= 0) || (rect.Height <= 0)) return null;

			// create the path gradient brush
			PathGradientBrush Brush = new PathGradientBrush(BleedRect);

			try 
			{
				// set other properties
				Brush.CenterColor = Avg;
				Brush.SurroundColors = SurroundArray;
				Brush.WrapMode = WrapMode.Clamp;

				// return new PathGradientBrush
				return (PathGradientBrush)Brush.Clone();
			}
			finally 
			{
				// free not so current object
				if (Brush != null) ((IDisposable)Brush).Dispose();
			}
		}
		#endregion
	}	
	
	/// <summary>
	/// Shape control that draws itself as a regular polygon.
	/// </summary>
	/// 
	public class Polygon : Shape
	{
		/// <summary>
		/// PolygonalSides constant default
		/// </summary>
		private const int DEFAULT_POLYGON_SIDES = 3;

		/// <summary>
		/// PolygonOrientation constant default
		/// </summary>
		private const int DEFAULT_ORIENTATION = 0;

		private int _polygonalSides = DEFAULT_POLYGON_SIDES;
		private int _orientationDegree = DEFAULT_ORIENTATION;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public Polygon()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Dispose description
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Dispose of object if being disposed
			if (disposing)
			{
				// cleanup any objects associated with this object

				// dispose of inner components
				if (components != null)
				{
					components.Dispose();
				}
			}

			// now do base classes cleanup
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.Name = "Polygon";
			this.Size = new System.Drawing.Size(64, 64);
		}

		/// <summary>
		/// OrientationDegree member declaration, sets or returns the orientation of the
		/// polygon in degrees
		/// </summary>
		public int OrientationDegree
		{
			set
			{
				if (_orientationDegree != value)
				{
					_orientationDegree = value;
					SetRegion();
					Invalidate();
				}
			}
			get
			{
				// return current value
				return _orientationDegree;
			}
		}

		/// <summary>
		/// PolygonSides member declaration, sets or returns the number of polygonal sides
		/// for a polygon, defaults to 3
		/// </summary>
		public int PolygonSides
		{
			set
			{
				if (_polygonalSides != value)
				{
					// validate the value
					if (value < 3) throw new ArgumentException("Polygons must have at least three sides");

					// save the value, repaint
					_polygonalSides = value;
					SetRegion();
					Invalidate();
				}
			}
			get
			{
				// return current value
				return _polygonalSides;
			}
		}

		/// <summary>
		/// CreateShapePath description
		/// Overrided method that creates the shape path for given shape
		/// </summary>
		/// <param name="rect">Rectangle</param>
		/// <returns>GraphicsPath</returns>
		protected override GraphicsPath GetShapePath(Rectangle rect)
		{
			if (rect.IsEmpty) rect = this.ClientRectangle;

			// create a graphics path to fill
			GraphicsPath Path = new GraphicsPath();

			// create the primitive shape
			PointF[] Points = GetPolygonPoints(_orientationDegree, rect);

			// add the polygon to the object's internal region
			Path.AddPolygon(Points);

			// return the path
			return Path;
		}

		/// <summary>
		/// GetPolygonPoints description
		/// Returns a PointF[] containing polygonal points
		/// </summary>
		/// <param name="StartAngleDegree"></param>
		/// <param name="rect"></param>
		/// <returns>PointF[] of a polygon with _polygonSides and orientation degree</returns>
		private PointF[] GetPolygonPoints(float StartAngleDegree, Rectangle rect)
		{
			// validate polygon sides
			if (_polygonalSides < 3) _polygonalSides = 3;

			// variable declarations
			float lenX = rect.Width / 2;
			float lenY = rect.Height / 2;

			// this determine points on a circle based on degree heading
			float startAngle = DegreeToRadians(StartAngleDegree);

			// determine maximum increments that can march around a circle based on _polygonSides
			float sweepAngle = DegreeToRadians(360f / _polygonalSides);

			ArrayList alPoints = new ArrayList();
			for (int counter = 0; counter < _polygonalSides; counter++)
			{
				// determine the appropriate points based on the quadrant
				PointF pfPoint = new PointF((float)rect.X + ((float)Math.Cos(startAngle) * lenX) + lenX,
											(float)rect.Y + ((float)Math.Sin(startAngle) * lenY) + lenY);

				alPoints.Add(pfPoint);

				// go to next step
				startAngle += sweepAngle;
			}
			return (PointF[])alPoints.ToArray(typeof(PointF));
		}

		/// <summary>
		/// DegreeToRadians description
		/// Returns the equivilent radian awnser for degree angle
		/// </summary>
		/// <param name="Degrees">Degrees angle</param>
		/// <returns>Radians angle</returns>
		private float DegreeToRadians(float Degrees)
		{
			// pi = 3.14159265358979323846 / 180 degrees
			return ((float)Degrees) * 0.017453292f;
		}
	}
}
