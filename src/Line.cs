/*
 * Draws colored line segments and fixed outline patterns by stretching and rotating one texture
 * taken from a shared image dictionary. The constructor only keeps references to the image and
 * color dictionaries. ContentLoad must run next to resolve the "unit" texture and the colors for
 * keys 0 to 13, because both draw methods read those fields. DrawLine draws one rotated segment
 * between two points, while DrawShape builds a pattern out of several segments laid on a grid
 * whose cell size is rectSize. In both methods shapeNum picks the color and also offsets the layer
 * depth.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace AndroidBingo
{
	public class Line
	{
		/// <summary>
		/// Stretched for every segment. It stays null until ContentLoad runs, so drawing before
		/// that fails.
		/// </summary>
		Texture2D unitLine;
		/// <summary>
		/// Scratch values overwritten by each DrawLine call and by shape 5 in DrawShape; nothing
		/// carries over between calls.
		/// </summary>
		float distance, angle;
		/// <summary>
		/// Indexed by shapeNum, so shapeNum must be 0 to 13 or a draw call throws
		/// IndexOutOfRangeException.
		/// </summary>
		Color[] shapeColor;
		/// <summary>
		/// Stroke thickness used only by DrawShape; DrawLine uses a fixed thickness of 3 instead.
		/// </summary>
		int width = 4;
		Dictionary<string, Texture2D> dicImage;
		Dictionary<int, Color> dicColor;

		/// <summary>
		/// Only the references are kept. The dictionaries need their entries by the time
		/// ContentLoad runs, not at construction.
		/// </summary>
		public Line (Dictionary<string, Texture2D> dicImage, Dictionary<int, Color> dicColor)
		{
			this.dicImage = dicImage;
			this.dicColor = dicColor;
		}

		public void ContentLoad ()
		{
			// Throws KeyNotFoundException if the image dictionary has no "unit" entry.
			unitLine = dicImage ["unit"];
			// Color is a struct, so the array holds copies: colors changed in dicColor after this
			// call are not seen. Each key 0 to 13 must exist or the indexer throws.
			Color[] colorArr = new Color[14];
			for (int i = 0; i < 14; i++) {
				colorArr [i] = dicColor [i];
			}
			shapeColor = colorArr;
		}
			
		/// <summary>
		/// The depth is subPriority + shapeNum / 10000, so subPriority 0.5 with shapeNum 3 gives
		/// 0.5003. Different patterns in one batch then sort apart, provided the SpriteBatch was
		/// begun with a depth-sorting mode.
		/// </summary>
		public void DrawLine (SpriteBatch spriteBatch, Vector2 startPoint, Vector2 endPoint, int shapeNum, float subPriority)
		{
			// When startPoint equals endPoint the distance is 0 and Atan2(0, 0) is 0, so the
			// segment is scaled to zero length and nothing visible is drawn.
			distance = Vector2.Distance (startPoint, endPoint);

			// The segment is turned toward endPoint and stretched to the distance. The origin is
			// half the texture size in whole pixels, the corner of the 1 pixel texture, so the
			// segment starts at startPoint.
			spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y), 
				null, shapeColor [shapeNum], (float)(Math.Atan2 ((endPoint.Y - startPoint.Y), (endPoint.X - startPoint.X))), 
				new Vector2 (unitLine.Width / 2, unitLine.Height / 2), 
				new Vector2 (distance, 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
		}

		/// <summary>
		/// Offsets are grid cells: X runs from 0 to 4 times rectSize.X and Y from 0 to 3 times
		/// rectSize.Y, measured from startPoint. Only shapeNum 4 to 12 draw; any other value
		/// returns with nothing drawn. Only shape 5 reads endPoint. Every piece is unrotated except
		/// the two diagonals of shape 5, and depth uses the same formula as DrawLine. Horizontal
		/// pieces scale X by their length and Y by width; vertical pieces do the reverse.
		/// </summary>
		public void DrawShape (SpriteBatch spriteBatch, Vector2 startPoint, Vector2 endPoint, int shapeNum, Point rectSize, float subPriority)
		{
			// Two 3-cell verticals at columns 1 and 3, joined by 2-cell bars at rows 0 and 2. With
			// rectSize (50, 40) the bars start 50 pixels right of startPoint and are 100 long, and
			// the verticals sit at +50 and +150 and are 120 tall.
			if (shapeNum == 4) {
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 2, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
				
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
				
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 3, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X, startPoint.Y + rectSize.Y * 2), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 2, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
			}
			if (shapeNum == 5) {
				// The middle vertex, two cells right and two cells down. With rectSize (50, 40) it
				// is startPoint + (100, 80), and distance becomes sqrt(100² + 80²) ≈ 128.06.
				Vector2 cutPoint = new Vector2 (startPoint.X + (rectSize.X * 2), startPoint.Y + (rectSize.Y * 2));
				distance = Vector2.Distance (startPoint, cutPoint);
				
				// 3-cell verticals at columns 0 and 4 frame the two diagonals.
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + shapeNum / 10000f);
				
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 4, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + shapeNum / 10000f);

				// The first diagonal runs from startPoint down to cutPoint. It is lengthened by
				// width so that it overshoots cutPoint by one stroke thickness.
				angle = (float)(Math.Atan2 ((cutPoint.Y - startPoint.Y), (cutPoint.X - startPoint.X)));
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y), 
					null, shapeColor [shapeNum], angle, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (distance + width, width), SpriteEffects.None, subPriority + shapeNum / 10000f);
				
				// The aim point is endPoint moved up three cells, but the length reuses the first
				// diagonal's distance, so the end depends on the angle only. If endPoint is
				// startPoint + (200, 120) with rectSize (50, 40), the aim is startPoint + (200,
				// 0), the angle is atan2(-80, 100) ≈ -0.675 rad, and 128.06 reaches exactly that
				// corner.
				angle = (float)(Math.Atan2 ((endPoint.Y - rectSize.Y * 3 - cutPoint.Y), (endPoint.X - cutPoint.X)));
				spriteBatch.Draw (unitLine, cutPoint, 
					null, shapeColor [shapeNum], angle, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (distance, width), SpriteEffects.None, subPriority + shapeNum / 10000f);
			}
			// A 4-cell bar at row 1, with verticals at columns 1 and 3 and a bar along the bottom
			// between them.
			if (shapeNum == 6) {
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y + rectSize.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 4, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				// The extra width lets this bottom bar run across the thickness of the vertical
				// drawn at column 3.
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X, startPoint.Y + rectSize.Y * 3), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 2 + width, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
				
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 3, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
			}
			// Bars at rows 0 and 2 across the full 4 cells; the left vertical is 3 cells tall and
			// the right one only 2, so it stops at the row-2 bar.
			if (shapeNum == 7) {
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 4, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				// Lengthened by width to cover the thickness of the vertical at column 4.
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y + rectSize.Y * 2), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 4 + width, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
				
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 4, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 2), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
			}
			// Four 1-cell stubs at rows 1 and 2 (from columns 0 and 3), a 2-cell top bar from
			// column 1, and verticals at columns 1 and 3.
			if(shapeNum == 8) {
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y + rectSize.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y + rectSize.Y * 2), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 3, startPoint.Y + rectSize.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 3, startPoint.Y + rectSize.Y * 2), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 2, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 3, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
			}
			// Verticals at columns 0, 2 and 4, closed by a bottom bar at row 3.
			if (shapeNum == 9) {
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + (0), startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 2, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 4, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				// Lengthened by width so the bar also covers the thickness of the column-4
				// vertical.
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y + rectSize.Y * 3), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 4 + width, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
			}
			// Verticals at columns 1 and 3, crossed by 4-cell bars at rows 0 and 3.
			if (shapeNum == 10) {
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 3, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + (0), startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 4, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y + rectSize.Y * 3), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 4, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
			}
			// Rectangle outline: verticals at columns 0 and 4 with bars at rows 0 and 3.
			if (shapeNum == 11) {
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + (0), startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 4, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y + (0)), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 4, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				// Only the bottom bar is lengthened by width, which fills the bottom-right corner
				// where it meets the column-4 vertical.
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y + rectSize.Y * 3), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 4 + width, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
			}
			// Verticals at columns 0, 2 and 4, crossed by one 4-cell bar at row 2 rather than the
			// bottom edge.
			if (shapeNum == 12) {
				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + (0), startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 2, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X + rectSize.X * 4, startPoint.Y), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (width, rectSize.Y * 3), SpriteEffects.None, subPriority + (shapeNum) / 10000f);

				spriteBatch.Draw (unitLine, new Vector2(startPoint.X, startPoint.Y + rectSize.Y * 2), 
					null, shapeColor [shapeNum], 0, 
					new Vector2 (unitLine.Width / 2, unitLine.Height / 2),
					new Vector2 (rectSize.X * 4, width), SpriteEffects.None, subPriority + (shapeNum) / 10000f);
			}
		}
	}
}
