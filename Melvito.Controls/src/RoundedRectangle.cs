#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

#endregion

namespace Melvito.Controls
{
	/// <summary>
	/// This class implements a Rounded Rectangle object. A Rounded 
	/// Rectangle is a rectangle whose corners are rounded off.
	/// </summary>
	public class RoundedRectangle : Shape
	{
		const int DEFAULT_ROUNDING_RADIUS = 18;
		
		private int						_roundingCornerRadius = DEFAULT_ROUNDING_RADIUS;
		private System.ComponentModel.Container components = null;

		#region Constructors and Destructors
		public RoundedRectangle()
		{
			InitializeComponent();
		}
	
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
		private void InitializeComponent()
		{
			this.Name = "RoundedRectangle";
			this.Size = new System.Drawing.Size(64, 64);
		}

		#region Overrides
		/// <summary>
		/// Creates a Rounded Rectangle as the base region for this control.
		/// </summary>
		/// <param name="rect">A Rectangle structure that contains 
		///		the bounds of the shape.</param>
		/// <returns>A GraphicsPath object that represents the region.</returns>
		protected override System.Drawing.Drawing2D.GraphicsPath GetShapePath(Rectangle rect) 
		{

			GraphicsPath path = new GraphicsPath();	
			// The arc rectangle is the corner diameter, twice the radius. It is clamped to the
			// control's height and width so that the corner arcs never overlap, and a radius
			// larger than either side turns the shape into an ellipse or capsule.
			int roundRectRadius = _roundingCornerRadius * 2;

			if(roundRectRadius > rect.Height)
				roundRectRadius = rect.Height;

			if(roundRectRadius > rect.Width)
				roundRectRadius = rect.Width;

			Rectangle arcRect = new Rectangle(	rect.X,
											rect.Y, 
											roundRectRadius, 
											roundRectRadius);

			// A zero radius or a zero-sized rectangle gives an empty arc rectangle; the path is
			// then the plain rectangle.
			if(!arcRect.IsEmpty) 
			{
				path.StartFigure();

				path.AddArc(arcRect, 180F, 90F);	// Top left

				// The one arc rectangle is moved clockwise around the four corners; each arc's
				// sweep continues from where the last ended, so the closed figure is the rounded
				// outline.
				arcRect.Offset(rect.Width - roundRectRadius, 0);

				path.AddArc(arcRect, 270F, 90F);	// Top right
		
				arcRect.Offset(0, rect.Height - roundRectRadius);

				path.AddArc(arcRect, 0F, 90F);		// Bottom right

				arcRect.Offset(-(rect.Width - roundRectRadius), 0);

				path.AddArc(arcRect, 90F, 90F);		// Bottom left

				path.CloseFigure();
			}
			else
				path.AddRectangle(rect);
			return path;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// A public property that sets the radius of the rounded corner.
		/// </summary>
		public int RoundingCornerRadius 
		{			
			set
			{
				bool radiusChanged = (_roundingCornerRadius != value);
				if(radiusChanged) 
				{
					// A radius is accepted only from zero up to half the current client width and
					// height, for example at most 32 for the default 64x64 size. Anything else
					// throws, and the old radius is kept.
					if((value >= 0) &&
						(value <= (ClientRectangle.Height/2)) &&
						(value <= (ClientRectangle.Width/2)))
					{
						// only non-negative values allowed
						_roundingCornerRadius = value;
						SetRegion();
					}
					else
					{
						throw new ArgumentException("RoundingRadius must be non-negative and cannot exceed half of control width or height");
					}
				}
			}
			get 
			{
				return _roundingCornerRadius;
			}
		}
		#endregion
		
	}
}
