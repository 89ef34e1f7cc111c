/*
 * Shapes the control's region to the outline of its caption text. SetShapeRegion and SetFillRegion
 * both measure the caption with GetTextRectangle on a Graphics from CreateGraphics, then turn the
 * caption inside that rectangle into a path through GetShapePath. The resulting Region or
 * FillRegion replaces the previous one, which is disposed first. Changing Caption or the font
 * calls SetRegion and Invalidate, so the shape follows the text.
 */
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
	/// This class implements a Text shape whose region follows the outline of its caption.
	/// </summary>
	public class TextShape : Shape
	{
		private string _text = "TextShape";
		/// <summary>
		/// Measuring in GetTextRectangle and path building in GetShapePath share this format, so
		/// measured size and drawn outline agree; it is disposed in Dispose.
		/// </summary>
		private StringFormat _format = StringFormat.GenericTypographic;
		private System.ComponentModel.Container components = null;

		#region Constructors & Destructors
		public TextShape() :base()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			this._format.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.Name = "TextShape";
			this.Size = new System.Drawing.Size(192, 32);
			this.FontChanged += new System.EventHandler(this.TextShape_FontChanged);
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Gets the GraphicsPath defintion for the TextShape
		/// </summary>
		/// <param name="rect"></param>
		/// <returns></returns>
		protected override System.Drawing.Drawing2D.GraphicsPath GetShapePath(Rectangle rect) 
		{
			GraphicsPath path = new GraphicsPath();
			path.AddString(this.Caption,
				this.Font.FontFamily,
				(int)this.Font.Style,
				this.Font.Size,
				rect,
				this._format);
			path.CloseAllFigures();
			return path;
		}

		/// <summary>
		/// Gets and Sets the Region to be the Text size.
		/// </summary>
		protected override void SetShapeRegion()
		{
			try
			{
				// The rectangle starts at (BorderWidth, BorderWidth) with the measured text size,
				// leaving room for the border around the glyphs.
				Rectangle TextRect = new Rectangle(0,0,0,0);
				using(System.Drawing.Graphics g = CreateGraphics())
				{
					TextRect=GetTextRectangle(g);  
				}
				
				if(Region != null)
					Region.Dispose();

				Region tempRegion;
				using(GraphicsPath textPath = GetShapePath(TextRect))
					tempRegion = new Region(textPath);

				if(BorderStyle != BorderStyles.None && BorderWidth > 0)

				{ 
					// Solid border: widening the outline by a BorderWidth pen, then excluding and
					// re-adding it, leaves the text area plus that stroke.
					if(BorderStyle == BorderStyles.Solid) 
					{ 
						using(GraphicsPath shapePath = GetShapePath(TextRect))
						{
							using(Pen borderPen = new Pen(LineBrush, BorderWidth))
								shapePath.Widen(borderPen); 

							tempRegion.Exclude(shapePath); 

							tempRegion.Union(shapePath); 
						}
					} 
					else 
					{
						// Other styles add two offset copies of the text. With TextRect at (2,2)
						// and BorderWidth 2, the first copy sits at (0,0).
						TextRect.Offset(-(int)BorderWidth, -(int)BorderWidth);
						using(GraphicsPath shiftedPath = GetShapePath(TextRect))
						{
							tempRegion.Exclude(shiftedPath);
							tempRegion.Union(shiftedPath);
						}
						// Twice BorderWidth from the shifted spot puts the second copy at
						// BorderWidth past the original, e.g. (4,4).
						TextRect.Offset((int)BorderWidth*2, (int)BorderWidth*2);
						using(GraphicsPath shiftedPath = GetShapePath(TextRect))
						{
							tempRegion.Exclude(shiftedPath);
							tempRegion.Union(shiftedPath);
						}
					}
				}
				Region = tempRegion;
			}
			catch(Exception e)
			{
				// On failure the error is shown and Region is not reassigned.
				MessageBox.Show("Ex: " + e.ToString());
				return;
			}
		}

		protected override void SetFillRegion()
		{
			Rectangle TextRect = new Rectangle(0,0,0,0);
			using(System.Drawing.Graphics g = CreateGraphics())
			{
				TextRect=GetTextRectangle(g);  
			}
			using(GraphicsPath shapePath = GetShapePath(TextRect)) 
			{
				if(FillRegion!=null)
					FillRegion.Dispose();
				FillRegion = new Region(shapePath); 
			}
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Returns a Rectangle the same width and height as the Caption.
		/// </summary>
		/// <param name="g">Graphics object upon which caption is drawn.</param>
		/// <returns>Rectangle containing Caption with current font settings.</returns>
		private System.Drawing.Rectangle GetTextRectangle(System.Drawing.Graphics g)
		{
			// One character range covers the whole caption, so ranges holds a single region whose
			// bounds give the text size.
			CharacterRange[] characterRanges = new CharacterRange[]
												{ new CharacterRange(0, Caption.Length) };
			_format.SetMeasurableCharacterRanges(characterRanges);
			Region[] ranges = g.MeasureCharacterRanges(_text, Font, this.ClientRectangle,
				_format);
			SizeF textSize = ranges[0].GetBounds(g).Size;
			// Each measured Region is disposed once its bounds are read.
			foreach(Region range in ranges)
				range.Dispose();
			return new Rectangle(new Point(BorderWidth, BorderWidth), textSize.ToSize());
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// A public property that gets or sets the Caption (text) of the 
		/// control.
		/// </summary>
		public string Caption
		{
			get { return _text; }
			set
			{
				// Null and unchanged values are ignored, so no region rebuild happens.
				if(value!=null)
					if(value != _text)
					{
						_text = value;
						SetRegion();
						Invalidate();
					}
			}
		}
		#endregion
		private void TextShape_FontChanged(object sender, System.EventArgs e)
		{
			SetRegion();
			this.Invalidate();
		}
	}
}
